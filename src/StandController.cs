/*
 * Rebuilds the stand under this controller from the stored upgrade level or a preview level. The
 * level is turned into a prefab name like Default_2 and the old stand children are removed. The
 * prefab from ResourcesManager is then instantiated, given its pipe count from the matching
 * Ingredients upgrade, and given an extra cost from config.
 */
using UnityEngine;

// ------------------------------------------------------------------------------------------------
//  * StandController сущность, назначение - реализация интерфейса апгрейда                       *
// ------------------------------------------------------------------------------------------------
public class StandController : ObjectController, IUpgradeObject
{
    private int upgradeValue;

    private GameObject stand;

    [SerializeField]
    private string nameObject = "Default";

    public void Init()
    {
        upgradeValue = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName(nameObject);

        InstancePrefab($"{nameObject}_{upgradeValue}");
    }

    private void InstancePrefab(string namePrefab)
    {
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            // Children tagged ControllerUtil are kept. Unity's Destroy takes effect at frame end,
            // so the child count stays stable during this loop.
            if (!gameObject.transform.GetChild(i).CompareTag("ControllerUtil"))
            {
                Destroy(gameObject.transform.GetChild(i).gameObject);
            }
        }

        // When no prefab exists for the name, the old children are still removed and stand keeps
        // its previous reference.
        if (LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, namePrefab) != null)
        {
            GameObject stand = Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, namePrefab));
            stand.transform.SetParent(transform);
            stand.transform.localPosition = Vector3.zero;
            stand.transform.localRotation = Quaternion.identity;
            stand.transform.localScale = Vector3.one;

            // This local value is the level of nameObject plus Ingredients, not the stand level
            // held in the field.
            int upgradeValue = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName($"{nameObject}Ingredients");

            // Инициализация стенда
            StandObject standObject = stand.GetComponent<StandObject>();

            standObject.Init(upgradeValue);
            standObject.SetAdditionalCost(System.Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(namePrefab, "AdditionalCost")));
            this.stand = stand;
        }
    }

    public void PreviewInit()
    {
        Init();
    }

    public void ShowUpgrade(UpgradeValue upgradeValue)
    {
        InstancePrefab($"{nameObject}_{upgradeValue.Value}");
    }

    public GameObject GetInstance()
    {
        return stand;
    }
}
