/*
 * Click handler that plays the button sound and closes the PanelAuthors window.
 */
using Cyvatix.Core;
using UnityEngine;

public class UIPanelAuthors : MonoBehaviour
{
	public void Ok()
	{
		SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), 
			Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
		LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelAuthors", false, false);
	}
}
