/// <summary>
/// Миры игры, значение - номер мира.
/// </summary>
public enum Worlds
{
    World01 = 1,
    World02 = 2,
    World03 = 3
}
