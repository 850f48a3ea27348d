// -------------------------------------------------------------------------------------
//  * SkillMeterData сущность, назначение - класс для устанивки различных данных для   *
//                          просмотра параметров в игре (деньги, настроение и т.д.)*
// -------------------------------------------------------------------------------------
public class SkillMeterData
{
    public int Value = 0;
    public int DemoValue = 0;
    public int MaxValue = 0;
    public Types Type;

    public SkillMeterData()
    {

    }

    public SkillMeterData(int value, int demoValue, int maxValue, Types type)
    {
        Value = value;
        DemoValue = demoValue;
        MaxValue = maxValue;
        Type = type;
    }

    public enum Types
    {
        Amount,
        Cost,
        Mood,
        Speed,
        Time,
        Tips
    }
}
