/*
 * Drives a waiter's NavMeshAgent. Setting Target sends the agent toward the target or halts it.
 * Its speed is baseSpeed scaled by a factor that comes from config, chosen by the waiter-speed
 * level in the user's data.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class AgentController : MonoBehaviour
{
    private Transform target;

    [SerializeField]
    private NavMeshAgent agent;

    [SerializeField]
    private float baseSpeed;

    private float speedFactor;

    public Transform Target
    {
        get
        {
            return target;
        }
        set
        {
            target = value;
            // The destination is taken once from the target's position at assignment and is not
            // tracked afterwards; a null target stops the agent.
            if ( target != null )
            {
                agent.SetDestination(target.position);
                agent.Resume();
            }
            else
            {
                agent.Stop();
            }
        }
    }

    private float SpeedFactor
    {
        get
        {
            return this.speedFactor;
        }
        set
        {
            this.speedFactor = value;
            // Example: baseSpeed 2 with a factor of 1.5 gives an agent speed of 3.
            this.agent.speed = this.baseSpeed * value;
        }
    }

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "OnArtifactBought");
        this.ApplySpeed();
    }

    private void ApplySpeed()
    {
        // A stored level of 2, for example, selects config entry speedwaiter_2, and its speed
        // property, converted to float, becomes the factor.
        var number = GlobalSingletonBehaviour<UserData>.I.GetArtifact("speedwaiter");
        this.SpeedFactor =
            Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I
            .GetArtifactPropertieValue(string.Format("speedwaiter_{0}", number),"speed"));
    }

    void OnArtifactBought(Notification notification)
    {
        // Recomputes the factor so the current upgrade level applies to this agent right away.
        this.ApplySpeed();
    }
}
