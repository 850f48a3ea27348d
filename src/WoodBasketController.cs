/*
 * Moves the minigame's basket from side to side around its starting position: Amplitude is the
 * distance to either side, multiplier the speed. Game time drives it, so a pause stops it.
 */
using UnityEngine;

public class WoodBasketController : MonoBehaviour
{
    public float multiplier = 1f;
    public float Amplitude = 1f;

    private Vector3 startPosition;
    private float phase;

    private void Start()
    {
        startPosition = transform.localPosition;
    }

    private void Update()
    {
        phase += Time.deltaTime * multiplier * Mathf.PI;
        transform.localPosition = startPosition + new Vector3(Amplitude * Mathf.Sin(phase), 0f, 0f);
    }
}
