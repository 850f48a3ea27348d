using System;
using UnityEngine;

namespace Cyvatix.Tools
{
    /// <summary>
    /// Задает тип аттрибута для типа данных System.Array осуществляет его шифрование.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class StringArrayXORCryptAttribute : Attribute, ITypeCrypt
    {
        /// <summary>
        /// Тип данных над которым работает данный класс.
        /// </summary>
        public Type TargetType
        {
            get { return typeof(string[]); }
        }

        /// <summary>
        /// Принцип шифрования/дешифрования.
        /// </summary>
        /// <param name="value">Входные данные.</param>
        /// <returns>Шифрованные/дешифрованные данные.</returns>
        private object Crypt(object value)
        {
            if (value is string[])
            {
                var array = (string[])value;
                var encryptArray = new string[array.Length];

                for (var i = 0; i < encryptArray.Length; i++)
                {
                    encryptArray[i] = EncryptXOR.String(array[i]);
                }

                return encryptArray;
            }

            Debug.LogError("Некорректный тип входных данных.");
            return new string[0];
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
