using System;
using System.Collections.Generic;

namespace Cyvatix.Localization
{
    /// <summary>
    /// Описывает группу.
    /// </summary>
    [Serializable]
    public class Group
    {
        /// <summary>
        /// Name группы.
        /// </summary>
        public string Name;
        
        /// <summary>
        /// Тип группы.
        /// </summary>
        public ResourceType Type;

        /// <summary>
        /// Ключи группы.
        /// </summary>
        public List<Key> Keys;

        /// <summary>
        /// Инициализация.
        /// </summary>
        public Group()
        {
            Name = string.Empty;
            Type = ResourceType.TEXT;
            Keys = new List<Key>();
        }
    }

    /// <summary>
    /// Описывает ключ.
    /// </summary>
    [Serializable]
    public class Key
    {
        /// <summary>
        /// Название ключа.
        /// </summary>
        public string Name;

        /// <summary>
        /// Длина.
        /// </summary>
        public int Length;

        /// <summary>
        /// Данные ключа.
        /// </summary>
        public List<KeyData> Data;

        /// <summary>
        /// Инициализация.
        /// </summary>
        public Key()
        {
            Name = string.Empty;
            Data = new List<KeyData>();
        }
    }

    /// <summary>
    /// Описывает данные ключа.
    /// </summary>
    [Serializable]
    public class KeyData
    {
        /// <summary>
        /// Название языка.
        /// </summary>
        public string Language;

        /// <summary>
        /// Строковое значение.
        /// </summary>
        public string Value;

        /// <summary>
        /// Инициализация.
        /// </summary>
        public KeyData()
        {
            Value = string.Empty;
        }
    }
}
