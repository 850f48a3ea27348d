/*
 * Each frame, sets cam's depth from this object's z: 5 inside range1, otherwise 1 inside range2,
 * otherwise 2. This changes cam's draw order against the other cameras.
 */
using UnityEngine;

public class BallZBruffer : MonoBehaviour
{
    [SerializeField] private Vector2 range1;
    [SerializeField] private Vector2 range2;
    [SerializeField] private Camera cam;

    private void Update()
    {
        // Both bounds are inclusive, and range1 wins where the two ranges overlap.
        if (transform.position.z >= range1.x && transform.position.z <= range1.y)
        {
            cam.depth = 5;
        }
        else if (transform.position.z >= range2.x && transform.position.z <= range2.y)
        {
            cam.depth = 1;
        }
        else
        {
            cam.depth = 2;
        }
    }
}
