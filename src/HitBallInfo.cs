/*
 * A floating score label that rises, fades and then destroys itself. Init sets the localized text
 * right after spawning. The coroutine started in Start then moves the label up by Speed each frame
 * and sets its alpha to the share of life left.
 */
using Cyvatix.Core;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class HitBallInfo : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI messageText;
    [SerializeField] private float timeLife = 1f;
    [SerializeField] private float Speed = 3f;

    private float currentTimeLife;
    private float startTimeLife = 2f;

    private RectTransform rectTransform;

    private void Awake()
    {
        currentTimeLife = timeLife;
        startTimeLife = timeLife;

        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
    }

    private void Start()
    {
        StartCoroutine(StartMove());
    }

    private IEnumerator StartMove()
    {
        while (currentTimeLife > 0)
        {
            rectTransform.localPosition += Vector3.up * Speed;
            currentTimeLife -= Time.deltaTime;
            // With timeLife 1, alpha is 0.5 after 0.5 s. At timeScale 0, deltaTime is zero, so the
            // fading stops while the game is paused, but the rise goes on.
            GetComponent<CanvasGroup>().alpha = currentTimeLife / startTimeLife;
            yield return null;
        }

        Destroy(gameObject);
    }

    public void Init(int value)
    {
        messageText.text = string.Format(LocalizationManager.Instance.GetText("game_txt_minigame01"), value);
    }
}
