/*
 * Profile slot button. Init binds a profile and shows its name. TurnButton swaps the sprite and
 * makes the image fully transparent when off. Click makes the bound profile the menu's selection,
 * and Remove deletes the profile by name and unbinds it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Cyvatix.Profiles;

public class UIButtonProfile : MonoBehaviour
{
	public int ID { get; set; }
	public Profile Profile { get; set; }

	[SerializeField] TextMeshProUGUI textNameProfile;
	[SerializeField] Sprite spriteOn;

	[SerializeField] Image image;

	/// <summary>
	/// White with zero alpha, so the image is invisible when the button is off.
	/// </summary>
	Color colorOff = new Color(1, 1, 1, 0);

	public void Init(int id, Profile profile)
	{
		ID = id;
		Profile = profile;
		textNameProfile.text = profile.Name;
	}

	public void TurnButton(bool value)
	{
		image.sprite = value ? spriteOn : null;
		image.color = value ? Color.white : colorOff;
	}

	public void Click()
	{
		LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile = Profile;
	}

	public void Remove()
	{
		// Does nothing when no profile is bound. After unbinding, GetProfiles reports null for
		// this slot and later Remove calls are no-ops.
		if (Profile == null)
			return;

		ProfilesManager.Instance.DeleteProfile(Profile.Name);
		Profile = null;
	}
}
