/*
 * Moves a NavMeshAgent dog to collect drop objects. AddTarget queues TargetDog entries. Update
 * assigns the first unclaimed target and walks the dog to it; once within 20 units on the XZ plane
 * it calls DropObject.Take and takes the next target or heads home. Speed comes from the speeddog
 * artifact level and is applied again when an artifact is bought. Init hides the dog when its
 * upgrade value is 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class DogController : MonoBehaviour, IUpgradeObject
{
  [SerializeField]
  private string nameObject = "Default";
  private int upgradeValue;
  [SerializeField]
  private DogSpriteController dogSpriteController;
  [SerializeField]
  private Transform target;
  [SerializeField]
  private Transform ttarget;
  [SerializeField]
  private float baseSpeed;
  [SerializeField]
  private NavMeshAgent agent;
  [SerializeField]
  private Transform pointHome;
  private float speedFactor;
  private List<TargetDog> targets;

  public DogController()
  {
    this.targets = new List<TargetDog>();
  }

  public Transform Target
  {
    get
    {
      return this.target;
    }
    // A non-null target sends the agent toward it; null sends the agent to pointHome, so clearing
    // the target always means going home.
    set
    {
      this.target = value;
      if (this.target != null)
      {
        this.agent.SetDestination(this.target.position);
        this.agent.Resume();
      }
      else
        this.agent.SetDestination(this.pointHome.transform.position);
    }
  }

  private float SpeedFactor
  {
    get
    {
      return this.speedFactor;
    }
    // Agent speed is baseSpeed times the factor, e.g. 3 times 1.5 gives 4.5.
    set
    {
      this.speedFactor = value;
      this.agent.speed = this.baseSpeed * value;
    }
  }

  private void Awake()
  {
    NotificationCenter.DefaultCenter().AddObserver(this, "OnArtifactBought");
    this.ApplySpeed();
  }

  /// <summary>
  /// Reads the owned speeddog level and looks up the speed under config key speeddog_N; level 2,
  /// for example, reads speeddog_2.
  /// </summary>
  private void ApplySpeed()
  {
    int artifact = GlobalSingletonBehaviour<UserData>.I.GetArtifact("speeddog");
    this.SpeedFactor = System.Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("speeddog_{0}", artifact), "speed"));
  }

  private void OnArtifactBought(Notification notification)
  {
    this.ApplySpeed();
  }

  private void Update()
  {
    // Copies the current target into the serialized field every frame.
    this.ttarget = this.Target;
    if (this.Target == null)
    {
      foreach (TargetDog targetDog in this.targets)
      {
        if (!(targetDog.Target == null) && !targetDog.IsActive)
        {
          this.Target = targetDog.Target;
          targetDog.IsActive = true;
          break;
        }
      }
      // Drops entries that are now claimed from the queue. The list is copied first so the
      // removals don't change the collection being enumerated.
      this.targets.ToList<TargetDog>().Where<TargetDog>(dog => dog.IsActive).ToList<TargetDog>().ForEach(dog => this.targets.Remove(dog));
    }
    else
    {
      // A target whose object was deactivated is abandoned, which sends the dog home.
      if (!this.Target.gameObject.activeSelf)
      {
        this.Target = null;
      }
      else
      {
        // Only x and z count: both are packed into a Vector2 before the distance is measured. At
        // 20 or more the dog keeps walking.
        if (Vector3.Distance((Vector3) new Vector2(this.transform.position.x, this.transform.position.z), (Vector3) new Vector2(this.Target.transform.position.x, this.Target.transform.position.z)) >= 20.0)
          return;
        this.Target.GetComponent<DropObject>().Take();
        this.Target = null;
        if (this.targets.Count <= 0)
          return;
        TargetDog targetDog = this.targets.FirstOrDefault<TargetDog>(e => !e.IsActive);
        if (targetDog == null)
          return;
        this.Target = targetDog.Target.transform;
        targetDog.IsActive = true;
      }
    }
  }

  public void AddTarget(Transform t)
  {
    this.targets.Add(new TargetDog(t));
  }

  /// <summary>
  /// Upgrade value 0 means the dog isn't owned, so both the dog object and its sprite object are
  /// deactivated.
  /// </summary>
  public void Init()
  {
    this.upgradeValue = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName(this.nameObject);
    if (this.upgradeValue != 0)
      return;
    this.dogSpriteController.gameObject.SetActive(false);
    this.gameObject.SetActive(false);
  }

  public void PreviewInit()
  {
  }

  public void ShowUpgrade(UpgradeValue upgradeValue)
  {
  }
}
