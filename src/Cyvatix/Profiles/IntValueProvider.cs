using UnityEngine;

namespace Cyvatix.Profiles
{
    /// <summary>
    /// Позволяет задавать значения типа int.
    /// </summary>
    [AddComponentMenu("Cyvatix/Profile/IntValueProvider")]
    public class IntValueProvider : BaseValueProvider
    {
        /// <summary>
        /// Значение.
        /// </summary>
        public int Value;

        /// <summary>
        /// Получить значение которое содержит в себе компонент.
        /// </summary>
        /// <returns>Значение которое вернет профиль.</returns>
        public override object GetValue()
        {
            return Value;
        }
    }
}
