using System;

namespace Cyvatix.Profiles
{
    /// <summary>
    /// Базовый класс для атрибутов, которые указывают на механики защиты.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public abstract class CryptAttribute : Attribute
    {
        /// <summary>
        /// Инструмент защиты.
        /// </summary>
        public abstract Tools.ICrypt Crypt { get; }
    }
}
