using System.Collections.Generic;
using UnityEngine;

// -------------------------------------------------------------------------------------
//  * Table сущность, назначение - содержит в себе апгрейды для конкретного стола *
// -------------------------------------------------------------------------------------
public class PlateUpgradeParent : MonoBehaviour
{
    // Поля

    // Bool - Обновлен ли объект
    protected bool isUpgraded = false;

    // Свойста
    [SerializeField]
    protected PlateUpgradeObject[] plateUpgradeObjects;

    // Методы

    public bool IsUpgraded
    {
        get
        {
            return isUpgraded;
        }

        // Показать что объект обновлен
        set
        {
            isUpgraded = value;

            if (value)
            {
                for(int i = 0;i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    // Результат - запускает инициализацию объекта, устанавливает его апгрейды
    public virtual void Init(Dictionary<string, int> upgrades)
    {
        // Полученый ключ от апгрейда
        int tempValueUpgrade = 0;

        foreach(PlateUpgradeObject plateUpgradeObject in plateUpgradeObjects)
        {
            // Получем апгрейд по ключу
            upgrades.TryGetValue(plateUpgradeObject.KeyUpgrade, out tempValueUpgrade);

            // Инициализируем объект комнады
            plateUpgradeObject.Init(tempValueUpgrade);
        }
    }

    public void SetActiveChilds(bool value)
    {
        foreach (PlateUpgradeObject plateUpgradeObject in plateUpgradeObjects)
        {
            plateUpgradeObject.gameObject.SetActive(value);
        }
    }

    public PlateUpgradeObject[] GetPlateUpgrades()
    {
        return plateUpgradeObjects;
    }
}
