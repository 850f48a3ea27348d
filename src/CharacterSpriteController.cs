/*
 * Keeps a character sprite on its navigation agent every frame and drives run and idle animation
 * from how far it moved since the last frame. The sprite is mirrored to face left or right.
 * PlayAnimateSnapshot freezes this movement-driven animation until ExitSnapshotAnimate releases
 * it.
 */
using System;
using System.Collections;
using UnityEngine;

public class CharacterSpriteController : MonoBehaviour
{
    [SerializeField]
    private Transform agent;

    [SerializeField]
    private Animator anim;

    private Vector3 lastPos;

    [SerializeField]
    private float zOffset = 0;

    [SerializeField]
    private GameObject pivotSort;

    private bool isSnapshotPlaying = false;

    readonly Vector3 leftScale = new Vector3(-1,1,1);
    readonly Vector3 rightScale = new Vector3(1, 1, 1);

    void Start()
    {
        if ( pivotSort == null )
        {
            // Without a separate pivot, sorting uses this object's own position.
            pivotSort = gameObject;
        }
        StartCoroutine(ChangeIdleAnim());
        this.lastPos = this.transform.position;
    }

    void Update()
    {
        // The sprite takes the agent's x, a height from Utils.SortSprite of the pivot's z plus
        // zOffset, and the agent's z moved by 90.
        Vector3 pos = new Vector3(agent.transform.position.x, Utils.SortSprite(pivotSort.transform.position.z) + zOffset, agent.transform.position.z + 90f);
        this.transform.position = pos;
        // Normalizing leaves a zero vector when nothing moved, and Animate reads that as standing
        // still.
        Vector3 dir = (pos - lastPos).normalized;
        Animate(dir);
        this.lastPos = this.transform.position;
    }

    public void Animate(Vector3 dir)
    {
        if ( !isSnapshotPlaying )
        {
            // A positive x selects the right-facing scale and a negative one the left-facing
            // mirrored scale; with no x, as when standing still, the character keeps its facing.
            if ( dir.x != 0 )
                this.transform.localScale = dir.x > 0 ? rightScale : leftScale;
            if ( dir.magnitude > 0 )
            {
                anim.SetBool("Run", true);
            } else
            {
                anim.SetBool("Run", false);
            }
            anim.SetFloat("SpeedX", dir.x);
            // The second blend value is taken from the z component of the movement.
            anim.SetFloat("SpeedY", dir.z);
        }
    }

    public void PlayAnimateCut()
    {
        anim.SetTrigger("Cut");
    }

    public void PlayAnimateSnapshot()
    {
        anim.SetBool("Run", false);
        // Blocks Animate, so Update cannot flip the sprite or restart running during the snapshot.
        isSnapshotPlaying = true;
        transform.localScale = rightScale;
        anim.SetTrigger("Snapshot");
    }

    public void ExitSnapshotAnimate()
    {
        isSnapshotPlaying = false;
        anim.SetTrigger("ExitSnapshot");
    }

    private IEnumerator ChangeIdleAnim()
    {
        while ( true )
        {
            // Range(0,3) yields 0, 1 or 2, changing every two seconds.
            anim.SetInteger("RandomIdle", UnityEngine.Random.Range(0,3));
            yield return new WaitForSeconds(2.0f);
        }
    }
}
