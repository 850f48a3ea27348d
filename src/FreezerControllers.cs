/*
 * Builds the freezer model from two upgrade levels, Freezer1 and Freezer2, kept in upgrades. Init
 * and PreviewInit read both levels, and GetUpgradeKey joins them into a prefab suffix.
 * InstancePrefab then replaces the current model with the matching prefab, shifting it when a
 * second freezer exists. In the full Init path, the FreezerObject on the prefab, or on each of its
 * children, is initialised and tracked in freezers, which CleanPointers and later rebuilds use.
 * ShowUpgrade overrides one level to preview another combination.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class FreezerController : ObjectController, IUpgradeObject {

    // Рекомендации: пользоваться именем, большими буквами, из папки Resources->Upgrades.. 
    // Компоненты этого объекта лежат в Child. Если указываем другое имя этого объекта, то компоненты должны
    // быть изменены.
    [SerializeField]
    private string nameObject = "Default";
    [SerializeField]
    private GameObject[] pointsProgressBar;
    [SerializeField]
    private Transform Target;

    /// <summary>
    /// Freezers initialised by the last full build; every rebuild destroys their progress bars and
    /// clears the list.
    /// </summary>
    List<FreezerObject> freezers = new List<FreezerObject>();
    Dictionary<string, int> upgrades = new Dictionary<string, int>();
 
        
    public void CleanPointers()
    {
        int countFreezers = freezers.Count;
        for(int i = 0; i < countFreezers; i++)
        {
            FreezerObject f = freezers[i];
            f.CleanAllPointers();
        }
    }

    public override bool CanBeUpgrade(string fullkeyupgrade)
    {
        // An upgrade is offered only when at least one freezer level is above zero; otherwise the
        // CanUpgradeNext config flag for the given key decides.
        int count = GetSumUpgrade();
        if (count > 0)
        {
            return Convert.ToBoolean(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(fullkeyupgrade, "CanUpgradeNext"));
        }
        else
        {
            return false;
        }
    }

    public override int GetSumUpgrade()
    {
        int sum = 0;
        foreach (var k in upgrades.Keys)
        {
            sum += upgrades[k];
        }
        return sum;
    }

    private bool IsDoubleFreezer() {
        // With no Freezer2 entry, or with its level at zero, the layout is treated as a single
        // freezer.
        if(upgrades.Count <= 1) {
            return false;
        }

        if(upgrades["Freezer2"].Equals(0)) {
            return false;
        }

        return true;
    }

    /*
    Обьединяет Freezer1 и Freezer2 в строку, которая определяет какой объект ставиться в контролер. Если обе
    не равны 0, то длина строки равна 2. Формат "Freezer1" + "Freezer2" ".
    */
    private string GetUpgradeKey() {
        StringBuilder sb = new StringBuilder();

        // When both levels sum to zero or less there is no key, and string.Format renders the null
        // as empty, giving a prefab name that ends in the underscore.
        if(upgrades["Freezer1"] + upgrades["Freezer2"] <= 0) {
            return null;
        }
         
        // A non-zero level goes first: Freezer1 at 0 and Freezer2 at 3 give 30, while Freezer1 at
        // 2 and Freezer2 at 1 give 21.
        if(upgrades["Freezer1"] <= 0) {
            sb.Append(upgrades["Freezer2"]);
            sb.Append(upgrades["Freezer1"]);
        } else {
            sb.Append(upgrades["Freezer1"]);
            sb.Append(upgrades["Freezer2"]);
        }

        return sb.ToString();
    }

	public void Init(){
        // Clearing first lets Add run again on repeated calls without a duplicate-key exception.
        upgrades.Clear();
        int value1 = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Freezer1");
        int value2 = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Freezer2");

        upgrades.Add("Freezer1", value1);
        upgrades.Add("Freezer2", value2);

        InstancePrefab(string.Format("{0}_{1}", nameObject, GetUpgradeKey()), true);
	}

    private void InstancePrefab(string prefabName,  bool isPartInit){
        int c = gameObject.transform.childCount;
        for (int i = 0; i < c; i++)
        {
            Transform obj = gameObject.transform.GetChild(i);
            if (!obj.CompareTag("ControllerUtil"))
            {
                Destroy(obj.gameObject);
            }
        }

        // Each tracked freezer's progress bar is destroyed before the list is emptied.
        int countFreezers = freezers.Count;
        for (int i = 0; i < countFreezers; i++)
        {
            freezers[i].DestroyProgressBar();
        }
        freezers.Clear();
         
        if (LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, prefabName) != null)
        {
            var o = Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), nameObject, prefabName));
            o.transform.SetParent(transform);
            o.transform.localRotation = Quaternion.Euler(Vector3.zero);
            o.transform.localScale = new Vector3(1, 1, 1);

            // The model is placed further left when two freezers are present.
            if(IsDoubleFreezer()) {
                o.transform.localPosition = new Vector3(17.1f, 155.9f, 0);
            } else {
                o.transform.localPosition = new Vector3(58.34f, 155.9f, 0);
            }

            // для Preview создается только префаб с морозилками, без их инициализации.
            if(!isPartInit) {
                return;
            }

            // условие говорит, что мы имеем 1)Freezer1/Freezer2 с другого объекта 2)Freezer1_Freezer2 c другого объекта.
            if(o.GetComponent<FreezerObject>()) {
                o.GetComponent<FreezerObject>().Init();
                o.GetComponent<FreezerObject>().Target = Target;
                freezers.Add(o.GetComponent<FreezerObject>());
            } else {
                // Otherwise every direct child carrying a FreezerObject is initialised and
                // tracked; deeper descendants are not searched.
                int cFreezer = o.transform.childCount;
                for(int i = 0; i < cFreezer; i++) {
                    GameObject fr = o.transform.GetChild(i).gameObject;
                    if(fr.GetComponent<FreezerObject>()) {
                        fr.GetComponent<FreezerObject>().Init();
                        freezers.Add(fr.GetComponent<FreezerObject>());
                    }
                }  
            }

        }

    }

    /*
    Формирует upgrades data.
    */
    public void PreviewInit() {
        upgrades.Clear();
        int value1 = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Freezer1");
        int value2 = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Freezer2");

        upgrades.Add("Freezer1", value1);
        upgrades.Add("Freezer2", value2);

        InstancePrefab(string.Format("{0}_{1}", nameObject, GetUpgradeKey()), false);
    }

    /*
    Перетирает значение в upgrades и показывает превью морозилок.
    */
    public void ShowUpgrade(UpgradeValue upgradeValue)
    {
        // Names other than Freezer1 and Freezer2 are ignored. upgrades must already hold both keys
        // from Init or PreviewInit, because GetUpgradeKey indexes them directly.
        if(upgrades.ContainsKey(upgradeValue.Name)) {
            upgrades[upgradeValue.Name] = upgradeValue.Value;
        }
        
        InstancePrefab(string.Format("{0}_{1}", nameObject, GetUpgradeKey()), false);
    }
}

//класс нужен для удобства в ShowUpgrade
public class UpgradeValue
{
    /// <summary>
    /// FreezerController matches Name against the keys of its upgrades, while FireworkController
    /// reads only Value.
    /// </summary>
    public string Name;
    public int Value;
    public UpgradeValue (string name, int value) {
        Name = name;
        Value = value;
    }
}
