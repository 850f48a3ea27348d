/*
 * Sets a drop label's number and swaps its Image sprite to the given icon.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIDropElement : MonoBehaviour
{
	public TextMeshProUGUI text;
	public UIElementFlying uiElementFlying;

	public void Init(int value, Sprite icon)
	{
		text.text = value.ToString();
		GetComponent<Image>().sprite = icon;
	}

}
