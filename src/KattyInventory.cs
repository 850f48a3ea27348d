/*
 * Chooses the inventory sprite from the stored capacity upgrade and can switch it for an upgrade
 * preview. Init reads the level named by nameObject, clamps it and picks one of three sprites.
 * ShowUpgrade picks a sprite straight from a preview value.
 */
using UnityEngine;

public class KattyInventory : MonoBehaviour, IUpgradeObject
{
    private int upgradeValue;

    [SerializeField]
    private GameObject inventoryObject;

    [SerializeField]
    private Sprite twoTraies;

    [SerializeField]
    private Sprite threeTraies;

    [SerializeField]
    private Sprite fourTraies;

    [SerializeField]
    private string nameObject = "InventoryCapacity";

    public void Init()
    {
        // On world 1 the inventory object is hidden, but its sprite is still set below.
        if(GlobalSingletonBehaviour<TransitionManager>.I.GetWorldNum(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel).Equals(1))
        {
            inventoryObject.gameObject.SetActive(false);
        }
    
        upgradeValue = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName(nameObject);

        // Так как он может менять внешний вид при увеличении количества трая инвентаря 

        upgradeValue = Mathf.Clamp(upgradeValue, 2, 4);

        InstancePrefab(upgradeValue);
    }

    private void InstancePrefab(int value)
    {
        // Only 2, 3 and 4 match. Init clamps first, so a stored 1 becomes 2 and a stored 7 becomes
        // 4, while a ShowUpgrade value outside that range leaves the sprite unchanged.
        switch (value)
        {
            case 2:
                inventoryObject.GetComponent<SpriteRenderer>().sprite = twoTraies;
                break;
            case 3:
                inventoryObject.GetComponent<SpriteRenderer>().sprite = threeTraies;
                break;

            case 4:
                inventoryObject.GetComponent<SpriteRenderer>().sprite = fourTraies;
                break;
        }
    }

    public void PreviewInit()
    {
        Init();
    }
    public void ShowUpgrade(UpgradeValue upgradeValue)
    {
        InstancePrefab(upgradeValue.Value);
    }
}
