/*
 * Resets the flight before restarting it, so a reused label starts with its full lifetime and
 * alpha, then fills the localized combo text with value.
 */
using TMPro;
using UnityEngine;

public class UIComboElement : MonoBehaviour
{
	public TextMeshProUGUI textCombo;

	public void Init(int value)
	{
        GetComponent<UIElementFlying>().Restore();
        GetComponent<UIElementFlying>().StartFly();
		textCombo.text = string.Format(LocalizationManager.Instance.GetText("game_txt03"), value);
	}
}
