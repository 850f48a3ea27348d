/*
 * Pooled achievement pop-up. Init fills in the text and icon, resets alpha and scale, and starts a
 * sequence: fly in while fading in, wait timeStop, fly back out while fading out, set IsDone, wait
 * timePool, then go back to the pool. The flight follows a quadratic Bezier curve whose middle
 * point shares the start's x and the target's y, so the path bends instead of running straight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIAchievment : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private Image iconAchievment;
    [SerializeField]
    private float speedIn;
    [SerializeField]
    private float speedOut;
    [SerializeField]
    private float timeStop;
    [SerializeField]
    private float timePool;
    [SerializeField]
    private TextMeshProUGUI description;

    /// <summary>
    /// True from the end of the return flight until the object goes back to the pool; Remove clears
    /// it again.
    /// </summary>
    public bool IsDone { get; set; }

    public void Init(Vector3 startPos, Vector3 endPos, string message, int index, string shortName)
    {
        description.text = message;
        iconAchievment.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetAchievmentIcon(shortName, index.ToString());
        // Resets alpha and scale on every Init so a reused pool object starts fully visible at
        // normal size.
        canvasGroup.alpha = 1f;
        transform.localScale = Vector3.one;
        StartCoroutine(Move(startPos, endPos));
    }

    IEnumerator Move( Vector3 startPos, Vector3 endPos)
    {
        yield return MoveToPoint(startPos, endPos, speedIn, true);
        yield return new WaitForSeconds(timeStop);
        yield return MoveToPoint(endPos, startPos, speedOut, false);
        IsDone = true;
        yield return new WaitForSeconds(timePool);
        Remove();
    }


    void Remove()
    {
        IsDone = false;
        LocalSingletonBehaviour<ObjectPool>.I.FreeItem(this.gameObject);
    }

    /// <summary>
    /// Returns at once when the two points are equal. Otherwise progress along the curve is the
    /// distance travelled divided by the straight distance: at speed 600 over a 300-unit gap, t
    /// reaches 1 after about half a second and goes no further, so a long step lands on the target.
    /// The loop stops once it is within 10 units of the target. Alpha rises with progress when
    /// isOpen and falls otherwise.
    /// </summary>
    IEnumerator MoveToPoint(Vector3 from, Vector3 to, float speed, bool isOpen)
    {
        if (to.Equals(from))
            yield break;

        Vector3 fly_direction = to - from;
        float distance = fly_direction.magnitude;
        fly_direction.Normalize();
        Vector3 curr_direction = fly_direction;
        Vector3 middle_pnt = from + fly_direction * (distance / 2f);
        // The small offsets keep the middle point from sitting exactly on the start's x or the
        // target's y.
        middle_pnt.x = from.x + 0.0001f;
        middle_pnt.y = to.y + 0.0001f;

        float travelledDistance = 0f;
        Vector3 currValue = Vector3.zero;
        Vector3 currPos = from;
        float startDistance = Vector3.Distance(currPos, to);
        float remainingDistance = 0f;

        while (Vector3.Distance(currPos, to) > 10f)
        {
            remainingDistance = Vector3.Distance(currPos, to);
            if (isOpen)
                canvasGroup.alpha = (startDistance - remainingDistance) / startDistance;
            else
                canvasGroup.alpha = (remainingDistance) / startDistance;
            currValue = fly_direction * speed * Time.deltaTime;
            travelledDistance += currValue.magnitude;
            currPos = Utils.GetBezier2Point(from, middle_pnt, to, Mathf.Clamp01(travelledDistance / distance));
            curr_direction = currPos - GetComponent<RectTransform>().localPosition;
            curr_direction.Normalize();
            GetComponent<RectTransform>().localPosition = currPos;
            yield return 0;
        }
    }
}
