/*
 * Builds one customer's tuning from the loaded configuration. The constructor reads every timing,
 * mood and tips value from the ConfigsData customer entry keyed by the two-digit type. Starting
 * mood and the wait-time multiplier come instead from artifact entries chosen by the user's
 * current artifact levels. ConfigsData.LoadConfigs should have run first, or each lookup returns
 * null and converts to 0 or false. Mood stays within 0..9 on every write, and the per-point drop
 * time splits the wait into ten equal steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Client
{
    public int Type { get; private set; }
    public int Time { get; private set; }
    public int Delay { get; private set; }
    private int mood;
    /// <summary>
    /// The setter clamps the value, so Mood = 12 stores 9 and Mood = -3 stores 0.
    /// </summary>
    public int Mood { get { return mood; } set { mood = Mathf.Clamp(value, 0, 9); } }
    public float TimeWait { get; set; }
    public float TimeOrder { get; private set; }
    public float TimePay { get; private set; }
    public float TimeExitAngry { get; private set; }
    public float TimeMoodUp { get; private set; }
    public int MoodExitAngry { get; private set; }
    public int MoodExitHappy { get; private set; }
    public int MoodFromWaiter { get; private set; }
    public int MoodFromWater { get; private set; }
    public int MoodFromStars { get; private set; }
    public bool ExtraTips { get; private set; }
    public List<ClientOrder> Orders { get; private set; }

    public Client(int type, int time, int delay, List<ClientOrder> orders)
    {
        Type = type;
        Time = time;
        Delay = delay;
        Orders = orders;
        // The key is built from the user's artifact level, so a level of 2 reads entry
        // startmood_2. GetArtifactPropertieValue lowercases the key before the lookup.
        Mood = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(String.Format("startmood_{0}", GlobalSingletonBehaviour<UserData>.I.GetArtifact("startmood")), "mood"));
        // The base wait from the customer entry is multiplied by the artifact wait factor, so a
        // timeWait of 30 with a factor of 1.5 gives 45.
        TimeWait = Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(String.Format("Client{0:00}", Type), "timeWait")) * Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(String.Format("timewait_{0}", GlobalSingletonBehaviour<UserData>.I.GetArtifact("timewait")), "time"));
        // {0:00} pads the type to two digits, so type 3 reads entry Client03. The same key feeds
        // every customer lookup below.
        TimeOrder = Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(String.Format("Client{0:00}", Type), "timeOrder"));
        TimePay = Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(String.Format("Client{0:00}", Type), "timePay"));
        TimeExitAngry = Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(String.Format("Client{0:00}", Type), "timeExitAngry"));
        TimeMoodUp = Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(String.Format("Client{0:00}", Type), "timeMoodUp"));
        MoodExitAngry = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(String.Format("Client{0:00}", Type), "moodExitAngry"));
        MoodExitHappy = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(String.Format("Client{0:00}", Type), "moodExitHappy"));
        MoodFromWaiter = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(String.Format("Client{0:00}", Type), "moodFromWaiter"));
        MoodFromWater = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(String.Format("Client{0:00}", Type), "moodFromWater"));
        MoodFromStars = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(String.Format("Client{0:00}", Type), "moodFromStars"));
        // Convert.ToBoolean accepts a bool or a string such as "true". A missing property arrives
        // as null and becomes false.
        ExtraTips = Convert.ToBoolean(GlobalSingletonBehaviour<ConfigsData>.I.GetCustomerPropertieValue(String.Format("Client{0:00}", Type), "extraTips"));
    }

    /// <summary>
    /// Splits the wait into ten equal steps, one per mood point, so a TimeWait of 45 gives 4.5 per
    /// point.
    /// </summary>
    public float GetTimeDropOneMoodPoint()
    {
        return TimeWait / 10f;
    }
}
