using System;

namespace Cyvatix.Tools
{
    /// <summary>
    /// Реализует оперцию XOR - исключающее ИЛИ (сложения по модулю 2) между входным значением и заранее заданным ключем.
    /// </summary>
    public class EncryptXOR
    {
        /// <summary>
        /// Ключ.
        /// </summary>
        public static byte Key = 250;

        /// <summary>
        /// Зашифрование/дешифрование символа.
        /// </summary>
        /// <param name="value">Входное значение.</param>
        /// <returns>Зашифровынные/дешифронные данные.</returns>
        public static char Char(char value)
        {
            byte[] bytes = BitConverter.GetBytes(value); // Получить массив байтов из 16-бит данных.
            bytes[0] = (byte)(bytes[0] ^ Key); // Операция xor с ключем, который равен 250, первого байта.
            char result = BitConverter.ToChar(bytes, 0); // Преобразовать обратно в char.
            return result;
        }

        /// <summary>
        /// Зашифрование/дешифрование строки.
        /// </summary>
        /// <param name="value">Входное значение.</param>
        /// <returns>Зашифровынные/дешифронные данные.</returns>
        public static string String(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            string result = string.Empty; // Пустая строка.
            foreach (char symbol in value.ToCharArray()) // Разделить на символы.
            {
                result += EncryptXOR.Char(symbol); // Операция xor с ключем, который равен 250 для каждого символа.
            }
            return result;
        }

        /// <summary>
        /// Зашифрование/дешифрование числа двойной точности с плавающей запятой двойной точности (8 байт).
        /// </summary>
        /// <param name="value">Входное значение.</param>
        /// <returns>Зашифровынные/дешифронные данные.</returns>
        public static double Double(double value)
        {
            byte[] bytes = BitConverter.GetBytes(value); // Получить массив байтов из 64-бит данных.
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)(bytes[i] ^ Key); // Операция xor с ключем, который равен 250 для всех байтов.
            }
            double result = BitConverter.ToDouble(bytes, 0); // Преобразовать обратно в double.
            return result;
        }

        /// <summary>
        ///  Зашифрование/дешифрование числа с плавающей запятой (4 байт).
        /// </summary>
        /// <param name="value">Входное значение.</param>
        /// <returns>Зашифровынные/дешифронные данные.</returns>
        public static float Float(float value)
        {
            byte[] bytes = BitConverter.GetBytes(value); // Получить массив байтов из 32-бит данных.
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)(bytes[i] ^ Key); // Операция xor с ключем, который равен 250 для всех байтов.
            }
            float result = BitConverter.ToSingle(bytes, 0); // Преобразовать обратно в single.
            return result;
        }

        /// <summary>
        /// Зашифрование/дешифрование 32-битного целого числа со знаком (4 байт).
        /// </summary>
        /// <param name="value">Входное значение.</param>
        /// <returns>Зашифровынные/дешифронные данные.</returns>
        public static int Int(int value)
        {
            byte[] bytes = BitConverter.GetBytes(value); // Получить массив байтов из 32-бит данных.
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)(bytes[i] ^ Key); // Операция xor с ключем, который равен 250 для всех байтов.
            }
            int result = BitConverter.ToInt32(bytes, 0); // Преобразовать обратно в int.
            return result;
        }

        /// <summary>
        /// Зашифрование/дешифрование 64-битного целого числа со знаком (8 байт).
        /// </summary>
        /// <param name="value">Входное значение.</param>
        /// <returns>Зашифровынные/дешифронные данные.</returns>
        public static long Long(long value)
        {
            byte[] bytes = BitConverter.GetBytes(value); // Получить массив байтов из 64-бит данных.
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)(bytes[i] ^ Key); // Операция xor с ключем, который равен 250 для всех байтов.
            }
            long result = BitConverter.ToInt64(bytes, 0); // Преобразовать обратно в long.
            return result;
        }

        /// <summary>
        /// Зашифрование/дешифрование 16-битного целого числа со знаком (2 байт).
        /// </summary>
        /// <param name="value">Входное значение.</param>
        /// <returns>Зашифровынные/дешифронные данные.</returns>
        public static short Short(short value)
        {
            byte[] bytes = BitConverter.GetBytes(value); // Получить массив байтов из 16-бит данных.
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)(bytes[i] ^ Key); // Операция xor с ключем, который равен 250 для всех байтов.
            }
            short result = BitConverter.ToInt16(bytes, 0); // Преобразовать обратно в short.
            return result;
        }

        /// <summary>
        /// Зашифрование/дешифрование 32-битного целого числа без знака (4 байт).
        /// </summary>
        /// <param name="value">Входное значение.</param>
        /// <returns>Зашифровынные/дешифронные данные.</returns>
        public static UInt32 UInt(UInt32 value)
        {
            byte[] bytes = BitConverter.GetBytes(value); // Получить массив байтов из 32-бит данных.
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)(bytes[i] ^ Key); // Операция xor с ключем, который равен 250 для всех байтов.
            }
            UInt32 result = BitConverter.ToUInt32(bytes, 0); // Преобразовать обратно в uint.
            return result;
        }

        /// <summary>
        /// Зашифрование/дешифрование 64-битного целого числа без знака (8 байт)
        /// </summary>
        /// <param name="value">Входное значение.</param>
        /// <returns>Зашифровынные/дешифронные данные.</returns>
        public static UInt64 ULong(UInt64 value)
        {
            byte[] bytes = BitConverter.GetBytes(value); // Получить массив байтов из 64-бит данных.
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)(bytes[i] ^ Key); // Операция xor с ключем, который равен 250 для всех байтов.
            }
            UInt64 result = BitConverter.ToUInt64(bytes, 0); // Преобразовать обратно в ulong.
            return result;
        }

        /// <summary>
        /// Зашифрование/дешифрование 16-битного целого числа без знака (2 байт).
        /// </summary>
        /// <param name="value">Входное значение.</param>
        /// <returns>Зашифровынные/дешифронные данные.</returns>
        public static UInt16 UShort(UInt16 value)
        {
            byte[] bytes = BitConverter.GetBytes(value); // Получить массив байтов из 16-бит данных.
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)(bytes[i] ^ Key); // Операция xor с ключем, который равен 250 для всех байтов.
            }
            UInt16 result = BitConverter.ToUInt16(bytes, 0); // Преобразовать обратно в ushort.
            return result;
        }

    }
}
