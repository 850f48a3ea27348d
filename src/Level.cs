/*
 * Describes one level: its number, time, goal, expert and max bonus values, the tables with their
 * clients, and string-keyed maps of object upgrades and bonus tasks. Every value is set by the
 * constructor and exposed read-only, and the lists and maps are stored as passed.
 */
using System.Collections.Generic;

public class Level
{
    public int Number { get; private set; }
    public int Time { get; private set; }
    public int Goal { get; private set; }
    public int Expert { get; private set; }
    public int MaxBonus { get; private set; }
    public List<Table> Tables { get; private set; }
    public Dictionary<string, int> ObjectsUpgrades { get; private set; }
    public Dictionary<string, int> BonusTasks { get; private set; }

    public Level(int number, int time, int goal, int expert, int maxBonus, List<Table> tables, Dictionary<string, int> upgrades, Dictionary<string, int> bonusTasks)
    {
        Number = number;
        Time = time;
        Goal = goal;
        Expert = expert;
        MaxBonus = maxBonus;
        Tables = tables;
        ObjectsUpgrades = upgrades;
        BonusTasks = bonusTasks;
    }
}
