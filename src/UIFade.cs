/*
 * Fades a full-screen image in or out by stepping its alpha in a coroutine, calling the start
 * callback first and the end callback when the loop finishes. ForceIn and ForceOut jump straight
 * to opaque or clear and leave the colour channels as they are. Both coroutines reset the colour
 * to black before stepping, so any earlier tint or alpha is discarded.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIFade : MonoBehaviour
{
    [SerializeField]
    private Image fadeImage;

    public void StartIn(float power, float delay, System.Action callbacksStart, System.Action callBacksEnd)
    {
        StartCoroutine(InFade(power, delay, callbacksStart, callBacksEnd));
    }

    public void StartOut(float power, float delay, System.Action callbacksStart, System.Action callBacksEnd)
    {
        StartCoroutine(OutFade(power, delay, callbacksStart, callBacksEnd));
    }

    public void ForceIn()
    {
        fadeImage.color = new Color(
            fadeImage.color.r,
            fadeImage.color.g,
            fadeImage.color.b,
            1);
    }

    public void ForceOut()
    {
        fadeImage.color = new Color(
            fadeImage.color.r,
            fadeImage.color.g,
            fadeImage.color.b,
            0);
    }

    System.Collections.IEnumerator OutFade(float power, float delay, System.Action callbacksStart, System.Action callBacksEnd)
    {
        callbacksStart?.Invoke();

        Color newColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        fadeImage.color = newColor;
        // Each step lowers alpha by power every delay seconds, and the loop stops only once alpha
        // is below zero. With power 0.25 the alpha goes 1, 0.75, 0.5, 0.25, 0, -0.25, and then the
        // end callback runs.
        while (fadeImage.color.a >= 0.0f)
        {
            fadeImage.color = new Color(
                fadeImage.color.r,
                fadeImage.color.g,
                fadeImage.color.b,
                fadeImage.color.a - power);

            yield return new WaitForSeconds(delay);
        }

        callBacksEnd?.Invoke();
    }

    System.Collections.IEnumerator InFade(float power, float delay, System.Action callbacksStart, System.Action callBacksEnd)
    {
        callbacksStart?.Invoke();

        Color newColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        fadeImage.color = newColor;
        // Mirrors OutFade: the loop ends only once alpha is above 1, so the final step leaves
        // alpha past 1 before the end callback runs.
        while (fadeImage.color.a <= 1.0f)
        {
            fadeImage.color = new Color(
                fadeImage.color.r,
                fadeImage.color.g,
                fadeImage.color.b,
                fadeImage.color.a + power);

            yield return new WaitForSeconds(delay);
        }

        callBacksEnd?.Invoke();
    }
}
