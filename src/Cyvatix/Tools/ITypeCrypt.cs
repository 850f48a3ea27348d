using System;

namespace Cyvatix.Tools
{
    /// <summary>
    /// Защита значений одного типа данных.
    /// </summary>
    public interface ITypeCrypt : ICrypt
    {
        /// <summary>
        /// Тип данных над которым работает данный класс.
        /// </summary>
        Type TargetType { get; }
    }
}
