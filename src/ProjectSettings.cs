using UnityEngine;

/// <summary>
/// Настройки сборки.
/// </summary>
public class ProjectSettings : GlobalSingletonBehaviour<ProjectSettings>
{
    /// <summary>
    /// Трофеи включены.
    /// </summary>
    public bool isTrophiesEnabled;

    /// <summary>
    /// Сборка для опроса: после уровня 16 показывается окно демо.
    /// </summary>
    public bool isLORVOZA_Survey;

    /// <summary>
    /// Коллекционное издание: дополнительные материалы и свой логотип.
    /// </summary>
    public bool isBFG_Collector;

    /// <summary>
    /// Строка авторских прав.
    /// </summary>
    public string copyright;
}
