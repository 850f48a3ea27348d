namespace Cyvatix.Profiles
{
    /// <summary>
    /// Элемент присутствующий в постоянном наборе данных.
    /// </summary>
    public class PersistentItem
    {
        /// <summary>
        /// Инициализирует пустой объект.
        /// </summary>
        public PersistentItem() { }

        /// <summary>
        /// Инициализирует объет с заданными параметрами.
        /// </summary>
        /// <param name="key">Ключ.</param>
        /// <param name="value">Значение.</param>
        public PersistentItem(object key, object value)
        {
            this.Key = key;
            this.Value = value;
        }
        /// <summary>
        /// Ключ.
        /// </summary>
        public object Key { get; set; }

        /// <summary>
        /// Значение.
        /// </summary>
        public object Value { get; set; }
    }
}
