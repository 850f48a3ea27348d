/*
 * Drives the level-selection map. Start fades in while DoStart waits for each global data
 * singleton, loads configs, the profile, levels and saved dumps, then unlocks level buttons world
 * by world. After that it selects the level following the last passed one and starts the menu
 * music. The transit flag is set during the opening fade and any outgoing transition, so Play and
 * BackToMainMenu do nothing while one runs. Level buttons sit in three arrays, and level indexes
 * map onto them with offsets of 20 and 40.
 */
using UnityEngine;
using System.Collections;
using Cyvatix.Core;
using RENDATIA;
using UnityEngine.EventSystems;
using Cyvatix.Audio;
using Cyvatix.Profiles;

public class MetaMapManager : LocalSingletonBehaviour<MetaMapManager> {
	public UILevelSelection UILevelFlag;

	[SerializeField] UILevelButton[] world01_levels;
	[SerializeField] UILevelButton[] world02_levels;
	[SerializeField] UILevelButton[] world03_levels;

	[SerializeField] GameObject world1;
	[SerializeField] GameObject world2;
	[SerializeField] GameObject world3;

	bool transit;

	/// <summary>
	/// DoStart runs alongside the fade; transit turns false when the effects end, not when DoStart
	/// finishes.
	/// </summary>
	IEnumerator Start() {
		transit = true;
		LocalSingletonBehaviour<EffectsManager>.I.StartForceIn();
		StartCoroutine(DoStart());

		LocalSingletonBehaviour<EffectsManager>.I.StartFadeOut();
		yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
		transit = false;
	}

	IEnumerator DoStart() {
		while (GlobalSingletonBehaviour<ConfigsData>.I == null) {
			yield return null;
		}
		GlobalSingletonBehaviour<ConfigsData>.I.LoadConfigs();

		while (GlobalSingletonBehaviour<UserData>.I == null) {
			yield return null;
		}
		// Falls back to the "default" profile only when no profile name is set.
		if (string.IsNullOrEmpty(ProfilesManager.Instance.CurrentProfileName)) {
			GlobalSingletonBehaviour<UserData>.I.DoInit("default");
		}

		while (GlobalSingletonBehaviour<LevelsData>.I == null) {
			yield return null;
		}
		GlobalSingletonBehaviour<LevelsData>.I.LoadLevels();
		GlobalSingletonBehaviour<UserData>.I.LoadDumps();

		DumpLevel[] dumps = GlobalSingletonBehaviour<UserData>.I.LoadedDumps;

		// The nested calls run innermost first. World 1 starts unlocked, and whether its last
		// button ends up passed decides if world 2 starts unlocked, and likewise for world 3.
		InitLevels(world03_levels, dumps, Worlds.World03, InitLevels(world02_levels, dumps, Worlds.World02, InitLevels(world01_levels, dumps, Worlds.World01, true)));

		int lastPassedLevel = GetLastPassedLevel(dumps);

		// Under the survey setting, progress is capped so the selection never goes past index 15.
		if (GlobalSingletonBehaviour<ProjectSettings>.I.isLORVOZA_Survey && lastPassedLevel >= 16) {
			lastPassedLevel = 15;
		}

		// The world is looked up for level lastPassedLevel + 1, and subtracting 20 or 40 gives the
		// array slot; lastPassedLevel 23 in world 2 selects world02_levels[3].
		switch (GlobalSingletonBehaviour<TransitionManager>.I.GetWorldNum(lastPassedLevel + 1)) {
			case 1:
				world01_levels[lastPassedLevel].SendSetSelection();
				break;
			case 2:
				world02_levels[lastPassedLevel - 20].SendSetSelection();
				break;
			case 3:
				world03_levels[lastPassedLevel - 40].SendSetSelection();
				break;
		}

		if (!Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"))) {
			Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"), Cyvatix.Audio.AudioManager.TypesAudioSource.Music, true);
		}

		if (GlobalSingletonBehaviour<TransitionManager>.I.MustOpenDemoWindow) {
			OpenDemoWindow();
		}
	}

	void OpenDemoWindow() {
		LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelDemo", false, true, false, 0);
		GlobalSingletonBehaviour<TransitionManager>.I.MustOpenDemoWindow = false;
	}

	/// <summary>
	/// Returns the index of the first dump that is not passed, the last index if all pass, and 0
	/// for an empty array; for passed, passed, failed the result is 2.
	/// </summary>
	int GetLastPassedLevel(DumpLevel[] dumps) {
		int index = 0;
		for (int i = 0, len = dumps.Length; i < len; i++)
		{
			index = i;
			if (!CheckLevelPassed(dumps[i])) {
				break;
			}
		}

		return index;
	}

	/// <summary>
	/// A level counts as passed when a dump exists and its score reaches that level's goal.
	/// </summary>
	bool CheckLevelPassed(DumpLevel dump) {
		if (dump == null) {
			return false;
		}

		if (dump != null && dump.Scores >= GlobalSingletonBehaviour<LevelsData>.I.GetLevel(dump.Number).Goal) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns the passed state left after the last button, which the caller feeds in as the next
	/// world's starting unlock.
	/// </summary>
	bool InitLevels(UILevelButton[] levels, DumpLevel[] dumps, Worlds world, bool isPassed = true) {
		int count = levels.Length;

		bool previousLevelPassed = isPassed;

		for (int i = 0; i < count; i++)
		{
			if (levels[i].LevelExist()) {				
				levels[i].Init(i, previousLevelPassed, GetDump(levels[i].NumberLevel, dumps), world);

				if (levels[i].LevelInfo != null) {
					
					// The assignment inside the condition stores IsPassed and branches on it.
					// Under the survey setting, passing level 16 or later does not unlock the next
					// level, and level 16's button is selected.
					if (previousLevelPassed = levels[i].LevelInfo.IsPassed()) {
						if (GlobalSingletonBehaviour<ProjectSettings>.I.isLORVOZA_Survey) {
							previousLevelPassed = (levels[i].NumberLevel < 16) ? true : false;
							if (levels[i].NumberLevel.Equals(16)) {
								levels[i].SendSetSelection();
							}
						}
						else {
							previousLevelPassed = true;
						}
					}
					else {
						previousLevelPassed = false;
					}

					// Passing level 20, 40 or 60 activates world1, world2 or world3 respectively.
					if (previousLevelPassed) {
						switch (levels[i].NumberLevel) {
							case 20:
								world1.SetActive(true);
								break;
							case 40:
								world2.SetActive(true);
								break;
							case 60:
								world3.SetActive(true);
								break;
						}
					}

				}
				else {
					previousLevelPassed = false;
				}
			}
			else {
				// A missing level hides its button and leaves every later button in this array,
				// and in later worlds, locked.
				levels[i].gameObject.SetActive(false);
				previousLevelPassed = false;
			}
		}

		return previousLevelPassed;
	}

	public UILevelButton GetLevelButton(int index, Worlds world) {
		switch (world) {
			case Worlds.World01:
			// An out-of-range index, or a world outside the three cases, falls through to null.
			if (index >= 0 && index < world01_levels.Length) return world01_levels[index];
			break;
			case Worlds.World02:
			if (index >= 0 && index < world02_levels.Length) return world02_levels[index];
			break;
			case Worlds.World03:
			if (index >= 0 && index < world03_levels.Length) return world03_levels[index];
			break;
		}

		return null;
	}

	public void BackToMainMenu() {
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
		StartCoroutine(IEnumeratorOpenMainMenu());
	}

	public void Play() {
		StartCoroutine(IEPlay());
	}

	IEnumerator IEPlay() {
		if (transit) {
			yield break;
		}
		transit = true;
		if (Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"))) {
			Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"), 0.1f);
		}
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
		LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
		yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
		GlobalSingletonBehaviour<TransitionManager>.I.LoadShop(UILevelFlag.TargetLevel, true, 0);
	}

	/// <summary>
	/// Linear search by level number; null means no save, which CheckLevelPassed treats as not
	/// passed.
	/// </summary>
	DumpLevel GetDump(int numberLevel, DumpLevel[] dumps) {
		for (int i = 0, len = dumps.Length; i < len; i++)
		{
			if (dumps[i].Number.Equals(numberLevel)) {
				return dumps[i];
			}
		}

		return null;
	}

	IEnumerator IEnumeratorOpenMainMenu() {
		if (transit) {
			yield break;
		}
		transit = true;
		LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
		yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
		GlobalSingletonBehaviour<TransitionManager>.I.LoadMainMenu(true);
	}
}
