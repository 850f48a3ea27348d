/*
 * Pairs an upgradeable object key with a list of integer upgrade levels and derives their total
 * cost and highest level.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ObjectUpgrade
{
    public string Key { get; set; }
    public List<int> Values = new List<int>();

    public ObjectUpgrade(string key, List<int> values)
    {
        this.Key = key;
        this.Values = values;
    }

    /// <summary>
    /// Sums the cost of each listed level from objects config entry Key_level, using the
    /// CostUpgradeWorldN property for the shop's current world. Levels 1 and 2 in world 1, for
    /// example, add the CostUpgradeWorld1 values of Key_1 and Key_2.
    /// </summary>
    public int GetFullCost()
    {
        int cost = 0;
        foreach (var item in this.Values)
        {
            cost += Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I
                .GetObjectPropertieValue(String.Format("{0}_{1}", this.Key, item), String.Format("CostUpgradeWorld{0}", (int)LocalSingletonBehaviour<ShopInitManager>.I.CurrentWorld)));
        }
        return cost;
    }

    /// <summary>
    /// Returns the highest listed level. Max throws on an empty list.
    /// </summary>
    public int Value
    {
        get
        {
            return Values.Max();
        }
    }
}
