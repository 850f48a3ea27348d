/*
 * Plays the monkey's eat and stand animations in coroutines and exposes IsEating and IsStanding so
 * callers can poll until each one finishes.
 */
using System.Collections;
using UnityEngine;

public class MonkeyController : MonoBehaviour
{
  private Animator animator;

  public bool IsEating { get; private set; }

  public bool IsStanding { get; private set; }

  private void InitOnAwake()
  {
    this.animator = this.GetComponent<Animator>();
    this.IsEating = false;
    this.IsStanding = false;
  }

  protected void Awake()
  {
    this.InitOnAwake();
  }

  public void Eat()
  {
    this.StartCoroutine(this.Eating());
  }

  public void Stand()
  {
    this.StartCoroutine(this.Standing());
  }

  /// <summary>
  /// Waits for the animator to leave Idle, then holds the eating state for the Monkey EatDuration
  /// seconds read from config.
  /// </summary>
  private IEnumerator Eating()
  {
    this.IsEating = true;
    this.animator.SetBool("eating", true);
    while (this.animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
      yield return null;
    yield return new WaitForSeconds(System.Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue("Monkey", "EatDuration")));
    this.animator.SetBool("eating", false);
    this.IsEating = false;
  }

  /// <summary>
  /// Clears IsStanding only after the animator has entered the Standing state and then left it.
  /// </summary>
  private IEnumerator Standing()
  {
    this.IsStanding = true;
    this.animator.SetTrigger("standing");
    while (this.animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
      yield return null;
    while (this.animator.GetCurrentAnimatorStateInfo(0).IsName("Standing"))
      yield return null;
    this.IsStanding = false;
  }
}
