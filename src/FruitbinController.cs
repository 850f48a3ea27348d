/*
 * Builds the fruit bin's model from its upgrade level. The level stored under nameObject selects a
 * prefab named name_level, and that prefab replaces the current model children. ShowUpgrade does
 * the same for a previewed level without changing upgradeValue.
 */
using UnityEngine;

public class FruitbinController : ObjectController, IUpgradeObject
{
    [SerializeField]
    private string nameObject = "Default";

    private int upgradeValue;

    public void Init()
    {
        upgradeValue = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName(nameObject);
        
        InstancePrefab(string.Format("{0}_{1}", nameObject, upgradeValue));
    }

    private void InstancePrefab(string namePrefab)
    {
        // Children tagged ControllerUtil survive the rebuild. Unity destroys the other children at
        // the end of the frame, so indexing up to the original child count still works.
        int count = gameObject.transform.childCount;
        Transform t;

        for (int i = 0; i < count; i++)
        {
            t = gameObject.transform.GetChild(i);
            if (!t.CompareTag("ControllerUtil"))
            {
                Destroy(t.gameObject);
            }
        }

        // When the current world has no such prefab, the old children are still removed and
        // nothing replaces them.
        if (LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, namePrefab) != null)
        {
            GameObject obj = Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, namePrefab));

            obj.transform.SetParent(transform);

            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
        }
        
    }

    public void PreviewInit()
    {
        Init();
    }

    public void ShowUpgrade(UpgradeValue upgradeValue)
    {
        InstancePrefab(string.Format("{0}_{1}", nameObject, upgradeValue.Value));
    }
}
