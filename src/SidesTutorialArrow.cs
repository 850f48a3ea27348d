/// <summary>
/// Сторона, с которой стрелка обучения указывает на объект.
/// </summary>
public enum SidesTutorialArrow
{
    Left,
    Right,
    Top,
    Bot,
    None
}
