/*
 * Gives every environment object a sprite from ResourcesManager for the given world. The sprite
 * level comes from the upgrades dictionary, looked up by the object's KeyName. An object with no
 * entry, or with an entry of 0, gets level 1.
 */
using System;
using System.Collections.Generic;
using RENDATIA;
using UnityEngine;

public class EnvironmentManager : LocalSingletonBehaviour<EnvironmentManager>
{
    [SerializeField] private List<EnvironmentObject> environmentObjects;

    public void DoInit(int numWorld, Dictionary<string, int> upgrades)
    {
        int upgradeLevel = 0;
        int loopCount = environmentObjects.Count;
        
        for (int i = 0; i < loopCount; i++)
        {
            EnvironmentObject environmentObject = environmentObjects[i];            
            if (upgrades.ContainsKey(environmentObject.KeyName))
            {
                upgradeLevel = 1;
                // TryGetValue overwrites the 1 set above. For example, an entry of 3 requests the
                // level-3 sprite, and an entry of 0 is raised to 1 just below.
                upgrades.TryGetValue(environmentObject.KeyName, out upgradeLevel);
                
                if (upgradeLevel.Equals(0))
                {
                    upgradeLevel = 1;
                }
                environmentObject.SetSprite(LocalSingletonBehaviour<ResourcesManager>.I.GetEnvironmentSprite(numWorld, environmentObject.PrefabName, upgradeLevel));
            }
            else
            {
                environmentObject.SetSprite(LocalSingletonBehaviour<ResourcesManager>.I.GetEnvironmentSprite(numWorld, environmentObject.PrefabName, 1));
            }
        }
    }
}
