/*
 * Holds a dog target and whether the dog has claimed it.
 */
using UnityEngine;

public class TargetDog
{
  public Transform Target;
  public bool IsActive;

  public TargetDog(Transform Target)
  {
    this.Target = Target;
  }
}
