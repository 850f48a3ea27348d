/*
 * Places the firework prefab matching an upgrade level under this controller. Init reads the
 * player's level for nameObject and builds a name such as Default_2. InstancePrefab clears the
 * previous model and instantiates the named prefab for the current scene world. Outside preview it
 * also sets the FireworkObject's cooldown from config before initialising it. PreviewInit and
 * ShowUpgrade build the model only, without starting it.
 */
using System;
using UnityEngine;

public class FireworkController : ObjectController, IUpgradeObject {

    /// <summary>
    /// Stored by Init and read by InstancePrefab for the Cooldown config key, so Init must run
    /// before a non-preview InstancePrefab.
    /// </summary>
    private int upgradeValue;

    // Рекомендации: пользоваться именем, большими буквами, из папки Resources->Upgrades.. 
    // Компоненты этого объекта лежат в Child. Если указываем другое имя этого объекта, то компоненты должны
    // быть изменены. В Inspector устанвливаем какой обект будет ставиться в контролер и у какой именно ставиться.
    // Еще надо создать Prefab Controller и вложить в него тот объект, который создаем
    [SerializeField]
    private string nameObject = "Default";

    public void Init()
    {
        upgradeValue = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName(nameObject);

        InstancePrefab(string.Format("{0}_{1}", nameObject, upgradeValue), false);
    }

    public void InstancePrefab(string namePrefab, bool isPreview)
    {
        int count = gameObject.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform obj = gameObject.transform.GetChild(i);
            // Children tagged ControllerUtil survive the rebuild; because Destroy takes effect at
            // the end of the frame, indexing up to the original child count stays valid.
            if (!obj.CompareTag("ControllerUtil"))
            {
                Destroy(obj.gameObject);
            }
        }

        // If no prefab exists for this name and world, the controller is left empty.
        if (LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, namePrefab) != null)
        {
            GameObject newPrefab = Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, namePrefab));
            newPrefab.transform.SetParent(transform);
            newPrefab.transform.localPosition = Vector3.zero;
            newPrefab.transform.localRotation = Quaternion.Euler(Vector3.zero);
            newPrefab.transform.localScale = Vector3.one;
            if(!isPreview)
            {
                // The config value is converted to an integer and assigned before Init is called
                // on the new object.
                newPrefab.GetComponent<FireworkObject>().Cooldown = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("{0}_{1}", nameObject, upgradeValue), "Cooldown"));
                newPrefab.GetComponent<FireworkObject>().Init();
            }
        }
    }

    public void PreviewInit() {
        int count = gameObject.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform obj = gameObject.transform.GetChild(i);
            if (!obj.CompareTag("ControllerUtil"))
            {
                Destroy(obj.gameObject);
            }
        }

        upgradeValue = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName(nameObject);
        // This lookup passes the integer level directly rather than a formatted prefab name.
        if (LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, upgradeValue) != null)
        {
            GameObject newPrefab = Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, upgradeValue));
            newPrefab.transform.SetParent(transform);
            newPrefab.transform.localPosition = Vector3.zero;
            newPrefab.transform.localRotation = Quaternion.Euler(Vector3.zero);
            newPrefab.transform.localScale = Vector3.one;
        }
    }
    public void ShowUpgrade(UpgradeValue upgradeValue)
    {
        // The chosen level replaces the player's level only in the prefab name, and true keeps the
        // new model from being initialised.
        InstancePrefab(string.Format("{0}_{1}", nameObject, upgradeValue.Value), true);
    }

}
