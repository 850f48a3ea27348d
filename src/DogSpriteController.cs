/*
 * Draws the dog sprite over the agent. Each frame it copies the agent's x and z, sets height from
 * Utils.SortSprite on a pivot's z plus zOffset, and passes the movement direction to the animator.
 * A coroutine changes the idle variant every 2 s.
 */
using System.Collections;
using UnityEngine;

public class DogSpriteController : MonoBehaviour
{
  [SerializeField]
  private Transform agent;
  [SerializeField]
  private Animator anim;
  [SerializeField]
  private float zOffset;
  [SerializeField]
  private GameObject pivotSort;
  private readonly Vector3 leftScale;
  private readonly Vector3 rightScale;
  private Vector3 lastPos;

  public DogSpriteController()
  {
    this.leftScale = new Vector3(-1f, 1f, 1f);
    this.rightScale = new Vector3(1f, 1f, 1f);
  }

  private void Start()
  {
    if (this.pivotSort == null)
      this.pivotSort = this.gameObject;
    this.StartCoroutine(this.ChangeIdleAnim());
    this.lastPos = this.transform.position;
  }

  private void Update()
  {
    Vector3 pos = new Vector3(this.agent.transform.position.x, Utils.SortSprite(this.pivotSort.transform.position.z) + this.zOffset, this.agent.transform.position.z);
    this.transform.position = pos;
    // With no movement, normalizing gives a zero vector, which switches Run off.
    this.Animate((pos - this.lastPos).normalized);
    this.lastPos = this.transform.position;
  }

  public void Animate(Vector3 dir)
  {
    // A non-positive x, including standing still, faces the sprite left.
    this.transform.localScale = dir.x <= 0.0 ? this.leftScale : this.rightScale;
    if (dir.magnitude > 0.0)
      this.anim.SetBool("Run", true);
    else
      this.anim.SetBool("Run", false);
    this.anim.SetFloat("SpeedX", dir.x);
    this.anim.SetFloat("SpeedY", dir.z);
  }

  private IEnumerator ChangeIdleAnim()
  {
    while (true)
    {
      // The integer range excludes 3, so the value is 0, 1 or 2.
      this.anim.SetInteger("RandomIdle", UnityEngine.Random.Range(0, 3));
      yield return new WaitForSeconds(2f);
    }
  }
}
