namespace Cyvatix.Tools
{
    /// <summary>
    /// Защита базовых типов.
    /// </summary>
    [IntXORCryptAttribute]
    [FloatXORCryptAttribute]
    [StringXORCryptAttribute]
    [StringArrayXORCryptAttribute]
    [RectXORCryptAttribute]
    [StringListXORCryptAttribute]
    [Vector2XORCryptAttribute]
    [Vector3XORCryptAttribute]
    [Vector4XORCryptAttribute]
    public class CryptBasicTypes : Crypt
    {
    }
}
