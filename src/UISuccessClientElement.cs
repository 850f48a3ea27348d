/*
 * Restarts the element's UIElementFlying animation and shows the given cost as "{cost}$", so 25
 * becomes "25$".
 */
using TMPro;
using UnityEngine;

public class UISuccessClientElement : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI costText;

    // Use this for initialization
    public void Init(int cost)
    {
        GetComponent<UIElementFlying>().Restore();
        GetComponent<UIElementFlying>().StartFly();
        costText.text = string.Format("{0}$", cost);
    }
}
