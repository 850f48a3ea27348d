/// <summary>
/// Реализация обучения.
/// </summary>
public interface ITutorialImplementation
{
}
