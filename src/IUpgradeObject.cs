/// <summary>
/// Объект, внешний вид которого зависит от улучшений.
/// </summary>
public interface IUpgradeObject
{
    /// <summary>
    /// Инициализация на уровне.
    /// </summary>
    void Init();

    /// <summary>
    /// Инициализация в магазине.
    /// </summary>
    void PreviewInit();

    /// <summary>
    /// Показать улучшение при выборе в магазине.
    /// </summary>
    void ShowUpgrade(UpgradeValue upgrade);
}
