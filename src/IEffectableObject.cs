/// <summary>
/// Объект с эффектом апгрейда.
/// </summary>
public interface IEffectableObject
{
}
