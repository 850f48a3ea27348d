/*
 * Flashes an image by raising the alpha from startColor's alpha by powerFlash every delay seconds
 * until it reaches 1, then lowering it by powerDamping until it reaches 0. Only alpha changes; the
 * RGB of startColor is kept.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIFlash : MonoBehaviour
{
    [SerializeField]
    private Image image;
    [SerializeField]
    private Color startColor;

    public void StartFlash(float powerFlash, float powerDamping, float delay)
    {
        StartCoroutine(Flashing(powerFlash, powerDamping, delay));
    }

    IEnumerator Flashing(float powerFlash, float powerDamping, float delay)
    {
        image.color = startColor;
        Color newColor = new Color(startColor.r, startColor.g, startColor.b, startColor.a);
        while (newColor.a < 1.0f)
        {
            newColor.a += powerFlash;
            image.color = newColor;
            yield return new WaitForSeconds(delay);
        }

        while (newColor.a > 0.0f)
        {
            newColor.a -= powerDamping;
            image.color = newColor;
            yield return new WaitForSeconds(delay);
        }
    }
}
