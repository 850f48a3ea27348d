/*
 * Routes every scene change in the game. It maps level numbers to the shop and game scenes of
 * three worlds (levels 1–20, 21–40 and 41–60), chooses comic scenes for certain levels, and can
 * send any load through a loader scene. TargetLevel and TargetScene record what was requested, and
 * every scene load funnels into LoadScene, which hands build indices to SceneManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class TransitionManager : GlobalSingletonBehaviour<TransitionManager> {

	public int TargetLevel {get; set;}
	public float TargetTimeMinigame { get; set; } = 60f;
	public int TargetScene {get; set;}
	public bool MustOpenDemoWindow { get; set; }

	/// <summary>
	/// These are scene build indices. They must match the scene order in the build settings,
	/// because LoadScene passes them straight to SceneManager.
	/// </summary>
	public const int idSceneSplash 		= 0;
	public const int idSceneMainMenu 	= 1;
	public const int idSceneMetaMap 	= 2;

	public const int idSceneShopWorld01 	= 3;
	public const int idSceneGameWorld01 	= 4;
	public const int idSceneShopWorld02 	= 5;
	public const int idSceneGameWorld02 	= 6;
	public const int idSceneShopWorld03 	= 7;
	public const int idSceneGameWorld03 	= 8;

	public const int idSceneBasketball 		= 9;
	
	public const int idSceneTrophyScreen 	= 10;
	public const int idSceneLoader			= 11;

	public const int idSceneComics1			= 12;
	public const int idSceneComics2			= 13;
	public const int idSceneComics3			= 14;
	public const int idSceneComics4			= 15;
	public const int idSceneComics5			= 16;
	public const int idSceneComics6			= 17;

	public const int idSceneConcepts		= 18;
	public const int idSceneSoundtrack		= 19;
	
	public int GetIDCurrentScene()
	{
		return SceneManager.GetActiveScene().buildIndex;
	}

	/// <summary>
	/// With showComics, levels 1, 12, 21, 25 and 41 load comics 1 to 5. Any other level loads the
	/// basketball minigame when previously is positive, and the shop otherwise. TargetLevel is set
	/// first, so it is already in place on the comics and minigame branches too.
	/// </summary>
	public void LoadShop( int numberLevel, bool showComics = true, int previously = 0)
	{
		if (showComics)
		{
			this.TargetLevel = numberLevel;

			if (numberLevel == 1)
				LoadComics(1);
			else if (numberLevel == 12)
				LoadComics(2);
			else if (numberLevel == 21)
				LoadComics(3);
			else if (numberLevel == 25)
				LoadComics(4);
			else if (numberLevel == 41)
				LoadComics(5);
			else if (previously > 0)
				this.GoMinigame();
			else
				this.GoShop( numberLevel );
		}
		else
			this.GoShop( numberLevel );
	}

	void GoMinigame()
	{
		LoadScene(idSceneBasketball);
	}
	
	public void GoShop(int numberLevel)
	{
		Level level = GlobalSingletonBehaviour<LevelsData>.I.GetLevel(numberLevel);

		TargetLevel = numberLevel;

		// Levels below 2 and the first levels of worlds 2 and 3 skip the shop and open the game
		// scene; for example, 21 goes to LoadLevel and then GameWorld02. A level of 0 or less also
		// lands here, and LoadLevel then loads nothing.
		if (numberLevel < 2 || numberLevel.Equals(21) || numberLevel.Equals(41))
		{
			LoadLevel(numberLevel);
		}
		else if (numberLevel >= 1 && numberLevel <= 20)
		{
			LoadScene(idSceneShopWorld01);

		}
		else if (numberLevel >= 21 && numberLevel <= 40)
		{
			LoadScene(idSceneShopWorld02);

		}
		else if (numberLevel >= 41 && numberLevel <= 60)
		{
			LoadScene(idSceneShopWorld03);
		}

	}

	public void LoadLevel( int numberLevel )
	{
		TargetLevel = numberLevel;
		 
		// A level outside 1–60 matches no branch, so only TargetLevel changes.
		if (numberLevel >= 1 && numberLevel <= 20)
		{
			LoadScene(idSceneGameWorld01);

		}
		else if (numberLevel >= 21 && numberLevel <= 40)
		{
			LoadScene(idSceneGameWorld02);

		}
		else if (numberLevel >= 41 && numberLevel <= 60)
		{
			LoadScene(idSceneGameWorld03);
		}
	}

	public void LoadMetaMap(bool loaderEnabled = true)
	{
		LoadScene(idSceneMetaMap,loaderEnabled);
	}
	
	public void LoadMainMenu(bool loaderEnabled = true)
	{
		LoadScene(idSceneMainMenu,loaderEnabled);
	}

	public void LoadTrophyScreen()
	{
		LoadScene(idSceneTrophyScreen, false);
	}

	public void LoadConceptsScreen(bool loaderEnabled = true)
	{
		LoadScene(idSceneConcepts,loaderEnabled);
	}

	public void LoadSoundtrackScreen(bool loaderEnabled = true)
	{
		LoadScene(idSceneSoundtrack,loaderEnabled);
	}

	/// <summary>
	/// With the loader, the destination is kept in TargetScene and the loader scene (index 11)
	/// loads instead. Without it, the destination scene loads directly.
	/// </summary>
	public void LoadScene(int idScene, bool loaderEnabled = true)
	{
		if(loaderEnabled)
		{
			TargetScene = idScene;
			SceneManager.LoadScene(idSceneLoader);
		}
		else
		{
			SceneManager.LoadScene(idScene);
		}
		
	}

	/// <summary>
	/// Numbers outside 1–6, including the default -1, load nothing.
	/// </summary>
	public void LoadComics(int numberComics = -1)
	{
		switch (numberComics) {
		case 1:
			LoadScene(idSceneComics1);
			break;
		case 2:
			LoadScene(idSceneComics2);
			break;
		case 3:
			LoadScene(idSceneComics3);
			break;
		case 4:
			LoadScene(idSceneComics4);
			break;
		case 5:
			LoadScene(idSceneComics5);
			break;
		case 6:
			LoadScene(idSceneComics6);
			break;
		default:
			break;
		}
	}

	public bool CurrentSceneIsGame()
	{
		if(GetIDCurrentScene().Equals(idSceneGameWorld01)) return true;
		if(GetIDCurrentScene().Equals(idSceneGameWorld02)) return true;
		if(GetIDCurrentScene().Equals(idSceneGameWorld03)) return true;
		return false;
	}
	
	/// <summary>
	/// For example, level 25 falls in 21–40 and returns 2. Anything outside 1–60 returns 0.
	/// </summary>
	public int GetWorldNum(int numberLevel)
	{
		if (numberLevel >= 1 && numberLevel <= 20)
		{
			return 1;
		}
		if (numberLevel >= 21 && numberLevel <= 40)
		{
			return 2;
		}
		if (numberLevel >= 41 && numberLevel <= 60)
		{
			return 3;
		}
		return 0;
	}

	/// <summary>
	/// Entries at level 0 are skipped. Each other entry is looked up in ConfigsData as key_level
	/// (key "x" at level 2 gives "x_2"), and the method returns true on the first whose
	/// CanUpgradeNext converts to true. An empty dictionary gives false.
	/// </summary>
	private bool CanUpgrade(Dictionary<string, int> dumpUpgrades)
	{
		bool result = false;

		foreach(string keyCurrent in dumpUpgrades.Keys)
		{
			if(dumpUpgrades[keyCurrent].Equals(0)) continue;

			result = System.Convert.ToBoolean(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("{0}_{1}",keyCurrent, dumpUpgrades[keyCurrent]), "CanUpgradeNext"));
			if(result)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Merges the two maps, keeping every key and the higher level for each. For example, level
	/// {a:2,b:1} with dump {a:3,c:1} gives {a:3,b:1,c:1}. A null dump returns levelUpgrades itself,
	/// not a copy.
	/// </summary>
	public Dictionary<string, int> GetFinalUpgrades (Dictionary<string, int> dumpUpgrades, Dictionary<string, int> levelUpgrades)
	{
		if(dumpUpgrades == null) return levelUpgrades;

		Dictionary<string, int> auxFinalUpgrades = new Dictionary<string, int>();

		foreach(string key in levelUpgrades.Keys)
		{
			if(dumpUpgrades.ContainsKey(key))
			{
				if( levelUpgrades[key] > dumpUpgrades[key] )
				{
					auxFinalUpgrades.Add(key, levelUpgrades[key]);
				}
				else
				{
					auxFinalUpgrades.Add(key, dumpUpgrades[key]);
				}
			}
			else
			{
				auxFinalUpgrades.Add(key, levelUpgrades[key]);
			}
		}
		
		foreach(string key in dumpUpgrades.Keys)
		{
			// Every key in the result so far came from levelUpgrades, so the levelUpgrades lookup
			// on this branch always finds it.
			if(auxFinalUpgrades.ContainsKey(key))
			{
				if(dumpUpgrades[key] > levelUpgrades[key])
				{
					auxFinalUpgrades[key] = dumpUpgrades[key];
				}
			}
			else
			{
				auxFinalUpgrades.Add(key, dumpUpgrades[key]);
			}
		}
		
		return auxFinalUpgrades;
	}

	/// <summary>
	/// Unlike GetWorldNum, any scene that is not a world scene falls back to world 1 rather than 0.
	/// </summary>
	public int GetCurrentSceneWorld()
	{
		switch(GetIDCurrentScene())
		{
		case idSceneGameWorld01:
			return 1;
		case idSceneGameWorld02:
			return 2;
		case idSceneGameWorld03:
			return 3;
		case idSceneShopWorld01:
			return 1;
		case idSceneShopWorld02:
			return 2;
		case idSceneShopWorld03:
			return 3;
		default:
			return 1;
		}
	}

}
