namespace Cyvatix.Tools
{
    /// <summary>
    /// Защита данных.
    /// </summary>
    public interface ICrypt
    {
        /// <summary>
        /// Зашифровать значение.
        /// </summary>
        /// <param name="value">Не зашифрованное значение.</param>
        /// <returns>Зашифрованное значение.</returns>
        object Encrypt(object value);

        /// <summary>
        /// Расшифровать значение.
        /// </summary>
        /// <param name="value">Зашифрованное значение.</param>
        /// <returns>Расшифрованное значение.</returns>
        object Decrypt(object value);
    }
}
