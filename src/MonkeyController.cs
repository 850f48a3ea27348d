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

  private IEnumerator Eating()
  {
    MonkeyController monkeyController = this;
    monkeyController.IsEating = true;
    monkeyController.animator.SetBool("eating", true);
    while (monkeyController.animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
      yield return null;
    yield return new WaitForSeconds(System.Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue("Monkey", "EatDuration")));
    monkeyController.animator.SetBool("eating", false);
    monkeyController.IsEating = false;
  }

  private IEnumerator Standing()
  {
    MonkeyController monkeyController = this;
    monkeyController.IsStanding = true;
    monkeyController.animator.SetTrigger("standing");
    while (monkeyController.animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
      yield return null;
    while (monkeyController.animator.GetCurrentAnimatorStateInfo(0).IsName("Standing"))
      yield return null;
    monkeyController.IsStanding = false;
  }
}
