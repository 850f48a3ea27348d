/*
 * Animates the bartender. The Cooking flag goes on with the OnBarStartCooking notification and off
 * with OnOrdersQueueEmpty. Meanwhile a coroutine picks a random idle variant every two seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class BartenderSpriteController : MonoBehaviour
{
    [SerializeField]
    private Animator anim;

    private void Start()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "OnBarStartCooking");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnOrdersQueueEmpty");
        StartCoroutine(ChangeIdleAnim());
    }

    private void OnBarStartCooking(Notification notification)
    {
        this.anim.SetBool("Cooking", true);
    }

    private void OnOrdersQueueEmpty(Notification notification)
    {
        this.anim.SetBool("Cooking", false);
    }

    private IEnumerator ChangeIdleAnim()
    {
        while ( true )
        {
            // Integer Range excludes its upper bound, so RandomIdle is 0, 1 or 2.
            anim.SetInteger("RandomIdle", Random.Range(0, 3));
            yield return new WaitForSeconds(2.0f);
        }
    }
}
