/*
 * Serializable holder for a key name, which starts as an empty string so it is not null after
 * construction.
 */
using System;

[Serializable]
public class Key
{
    public string Name;

    public Key()
    {
        Name = string.Empty;
    }
}
