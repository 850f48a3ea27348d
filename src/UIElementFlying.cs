/*
 * Floats a UI element upward while fading it out over timeLife seconds, then hands it back to the
 * object pool under the effects UI canvas. Awake and Restore reset the lifetime and alpha, so a
 * pooled element must be restored before StartFly is called again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIElementFlying : MonoBehaviour
{
    [SerializeField] bool workInStart = true;
    [SerializeField] float timeLife = 1;
    private float currentTimeLife = 0;
    [SerializeField] float Speed = 3;
    float startTimeLife = 2;
    RectTransform rectTransform;

    private void Awake()
    {
            currentTimeLife = timeLife;

        startTimeLife = timeLife;

        if(rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }

        Restore();
    }

    private void Start()
    {
        if(workInStart)
        {
            StartCoroutine(StartMove());
        }
    }

    public void StartFly()
    {
        StartCoroutine(StartMove());
    }

    IEnumerator StartMove()
	{
		while(currentTimeLife > 0)
		{
            // The element moves Speed units per frame, not per second, while the fade follows real
            // elapsed time.
            rectTransform.localPosition += Vector3.up * Speed;
            currentTimeLife -= Time.deltaTime;
            // Alpha is the remaining lifetime over the total; for example, 0.25 seconds left of 1
            // second gives 0.25.
            GetComponent<CanvasGroup>().alpha = (currentTimeLife / startTimeLife);
			yield return null;
		}

        LocalSingletonBehaviour<ObjectPool>.I.FreeItem(gameObject, LocalSingletonBehaviour<EffectsManager>.I.CanvasUI.transform);
    }

    public void Restore()
    {
        currentTimeLife = timeLife;
        startTimeLife = timeLife;
        this.GetComponent<CanvasGroup>().alpha = 1;
    }
}
