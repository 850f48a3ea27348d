using System;
using UnityEngine;

namespace Cyvatix.Tools
{
    /// <summary>
    /// Задает тип аттрибута для типа данных string осуществляет его шифрование.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class StringXORCryptAttribute : Attribute, ITypeCrypt
    {
        /// <summary>
        /// Тип данных над которым работает данный класс.
        /// </summary>
        public Type TargetType
        {
            get { return typeof(string); }
        }

        /// <summary>
        /// Принцип шифрования/дешифрования.
        /// </summary>
        /// <param name="value">Входные данные.</param>
        /// <returns>Шифрованные/дешифрованные данные.</returns>
        private object Crypt(object value)
        {
            if (value is string)
            {
                return EncryptXOR.String((string)value);
            }

            Debug.LogError("Некорректный тип входных данных.");
            return null;
        }

        /// <summary>
        /// Расшифровать значение.
        /// </summary>
        /// <param name="value">Зашифрованное значение.</param>
        /// <returns>Расшифрованное значение.</returns>
        public object Decrypt(object value)
        {
            return Crypt(value);
        }

        /// <summary>
        /// Зашифровать значение.
        /// </summary>
        /// <param name="value">Не зашифрованное значение.</param>
        /// <returns>Зашифрованное значение.</returns>
        public object Encrypt(object value)
        {
            return Crypt(value);
        }
    }
}
