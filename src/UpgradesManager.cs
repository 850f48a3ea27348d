/*
 * Holds the upgrade levels and initializes the upgrade objects set in the inspector, each of which
 * must implement IUpgradeObject. Shop mode calls PreviewInit and other scenes call Init. The
 * second DoInit destroys the children of each object, except ones tagged ControllerUtil, before
 * reinitializing, and does not replace Upgrades. Levels are looked up by name, with 0 for an
 * unknown name, and ImproveUpgrade saves a value for the current world.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradesManager : LocalSingletonBehaviour<UpgradesManager>
{
    [SerializeField] List<MonoBehaviour> upgradeObjects;

	public Dictionary<string, int> Upgrades;

    public void DoInit(Dictionary<string, int> upgrades, bool isShop)
    {
        Upgrades = upgrades;
        foreach (MonoBehaviour obj in upgradeObjects)
        {
            // The `as` cast gives null for an object that does not implement IUpgradeObject, so
            // every entry in upgradeObjects must implement it.
            IUpgradeObject upgradeObject = obj as IUpgradeObject;

        	if (isShop)
        	{
        		upgradeObject.PreviewInit();
        	}
        	else
        	{
            	upgradeObject.Init();
        	}
        }
    }

    public void DoInit(bool isShop)
    {
        foreach (MonoBehaviour obj in upgradeObjects)
        {
            int childs = obj.transform.childCount;
            for (int i = childs - 1; i >= 0; i--)
            {
                Transform t = obj.transform.GetChild(i);
                // Children tagged ControllerUtil survive the rebuild. Every other child is
                // destroyed.
                if (!t.CompareTag("ControllerUtil"))
                {
                    Destroy(t.gameObject); 
                }
            }
		
        	if (isShop)
        	{
                (obj as IUpgradeObject).PreviewInit();
        	}
        	else
        	{   
                (obj as IUpgradeObject).Init();
        	}
        }
    }

	public int GetValueUpgradeWithName(string name)
	{
		// Scans the keys in a linear pass and returns 0 when the name is absent. Upgrades must
		// already be set by the DoInit that takes a dictionary.
		foreach (string key in Upgrades.Keys)
        {
            if (key.Equals(name))
            {
				return Upgrades[key];
            }
        }		
		return 0;
	}

	public void ImproveUpgrade(string key, int value, int cost)
	{
		// Saves the value under the key for the current scene world through UserData.
		GlobalSingletonBehaviour<UserData>.I.SaveUpgrade(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), key, value);
	}
}
