/*
 * Settings window that keeps its sliders and toggles in step with UserData in both directions.
 * Awake subscribes the Apply methods to UserData change events so outside changes show in the
 * controls, and OnDestroy removes them. The Update methods copy control values into UserData and
 * the audio manager. LoadSettings fills the controls from UserData, and UIOk closes the window and
 * saves.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvatix.Audio;
using Cyvatix.Core;

public class UIPanelSettings : MonoBehaviour {

	void Awake()
	{
		UserData.I.OnVolumeSoundChanged += ApplyVolumeSound;
		UserData.I.OnVolumeMusicChanged += ApplyVolumeMusic;
		UserData.I.OnMuteAudioChanged += ApplyMuteAudio;
		UserData.I.OnIsFullscreenChanged += ApplyIsFullscreen;
		UserData.I.OnDisableTipsChanged += ApplyDisableTips;
	}

	#region PUBLIC
	public void UIOk()
	{
		SingletonGlobal<AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"));
		RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelSettings");
		ApplySettings();
	}

	#region Apply
	public void ApplyVolumeSound(float value)
	{
		// Assigning Slider.value or Toggle.isOn raises the control's value-changed event when the
		// value differs, so any handler wired to that event runs too.
		volumeSound.value = value;
	}

	public void ApplyVolumeMusic(float value)
	{
		volumeMusic.value = value;
	}

	public void ApplyMuteAudio(bool value)
	{
		toggleMute.isOn = value;
	}

	/// <summary>
	/// Unlike the other Apply methods, this also changes the screen: on uses the last entry of
	/// Screen.resolutions in fullscreen, and off switches to a 1024 by 768 window.
	/// </summary>
	public void ApplyIsFullscreen(bool value)
	{
		toggleFullscreen.isOn = value;
		
		if (toggleFullscreen.isOn) 
		{
			Screen.SetResolution(Screen.resolutions[Screen.resolutions.Length - 1].width, Screen.resolutions[Screen.resolutions.Length - 1].height, true);
		} else 
		{
			Screen.SetResolution(1024, 768, false);
		}

		Debug.Log ("Apply: " + value);
	}

	public void ApplyDisableTips(bool value)
	{
		toggleDisableTips.isOn = value;
	}

	#endregion

	#region Update
	/// <summary>
	/// Call during OnValueChange
	/// </summary>
	public void UpdateVolumeSound()
	{
		UserData.I.VolumeSound = volumeSound.value;
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.VolumeSounds = volumeSound.value;
	}

	/// <summary>
	/// Call during OnValueChange
	/// </summary>
	public void UpdateVolumeMusic()
	{
		UserData.I.VolumeMusic = volumeMusic.value;
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.VolumeMusic = volumeMusic.value;
	}

	/// <summary>
	/// Call during OnValueChange
	/// </summary>
	public void UpdateMuteAudio()
	{
		UserData.I.MuteAudio = toggleMute.isOn;
		// Mute is kept apart from the two volumes: muted sets the master Volume to 0 and unmuted
		// sets it to 1, leaving the sound and music levels as they are.
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.Volume = toggleMute.isOn ? 0.0f : 1.0f;
	}

	/// <summary>
	/// Call during OnValueChange
	/// </summary>
	public void UpdateIsFullscreen()
	{
		// The value is stored in UserData before the resolution changes; the resolution choice
		// matches ApplyIsFullscreen.
		UserData.I.IsFullscreen = toggleFullscreen.isOn;

		if (toggleFullscreen.isOn) 
		{
			Screen.SetResolution(Screen.resolutions[Screen.resolutions.Length - 1].width, Screen.resolutions[Screen.resolutions.Length - 1].height, true);
		} else 
		{
			Screen.SetResolution(1024, 768, false);
		}

		Debug.Log("UpdateIsFullscreen: " + UserData.I.IsFullscreen);
	}

	public void UpdateDisableTips()
	{
		UserData.I.DisableTips = toggleDisableTips.isOn;
	}
	#endregion

	/// <summary>
	/// Each Click method records the new value first and then plays the checkbox sound.
	/// </summary>
	public void ClickMuteAudioToggle()
	{
		UpdateMuteAudio();
		PlaySfxCheckBox();
	}

	public void ClickIsFullscreenToggle()
	{
		UpdateIsFullscreen();
		PlaySfxCheckBox();
	}

	public void ClickDisableTipsToggle()
	{
		UpdateDisableTips();
		PlaySfxCheckBox();
	}

	void PlaySfxCheckBox()
	{
		SingletonGlobal<AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("checkbox"));
	}

	/// <summary>
	/// Saving goes through UserData.SaveSettings and is reached from UIOk after the window has been
	/// asked to close.
	/// </summary>
	public void ApplySettings()
	{
		UserData.I.SaveSettings();
	}

	public void LoadSettings()
	{
		volumeSound.value = UserData.I.VolumeSound;
		volumeMusic.value = UserData.I.VolumeMusic;
		toggleMute.isOn = UserData.I.MuteAudio;
		toggleFullscreen.isOn = UserData.I.IsFullscreen;
		toggleDisableTips.isOn = UserData.I.DisableTips;

		Debug.Log(UserData.I.IsFullscreen);
	}
	#endregion
	#region FIELDS
	[SerializeField]
	Slider volumeSound;
	[SerializeField]
	Slider volumeMusic;
	[SerializeField]
	Toggle toggleMute;
	[SerializeField]
	Toggle toggleFullscreen;
	[SerializeField]
	Toggle toggleDisableTips;
	#endregion

	/// <summary>
	/// Removes the same five handlers that Awake added, so UserData events stop calling into this
	/// destroyed panel.
	/// </summary>
	private void OnDestroy()
	{
		UserData.I.OnVolumeSoundChanged -= ApplyVolumeSound;
		UserData.I.OnVolumeMusicChanged -= ApplyVolumeMusic;
		UserData.I.OnMuteAudioChanged -= ApplyMuteAudio;
		UserData.I.OnIsFullscreenChanged -= ApplyIsFullscreen;
		UserData.I.OnDisableTipsChanged -= ApplyDisableTips;
	}
}
