/*
 * Raises OnTriggered when an object named exactly Ball leaves this trigger, so a basket counts
 * once the ball has passed through.
 */
using UnityEngine;

public class TriggerBasket : MonoBehaviour
{
    public delegate void TriggerCallback();

    public event TriggerCallback OnTriggered;

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "Ball")
        {
            if (OnTriggered != null) OnTriggered();
        }
    }
}
