namespace Cyvatix.Localization
{
    /// <summary>
    /// Тип ресурса группы ключей.
    /// </summary>
    public enum ResourceType
    {
        /// <summary>
        /// Текст.
        /// </summary>
        TEXT,

        /// <summary>
        /// Изображение.
        /// </summary>
        TEXTURE,

        /// <summary>
        /// Аудио.
        /// </summary>
        AUDIO
    }
}
