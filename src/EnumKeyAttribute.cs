using UnityEngine;

/// <summary>
/// Custom attribute for specifying enum key types.
/// </summary>
public class EnumKeyAttribute : PropertyAttribute
{
    /// <summary>
    /// Gets the type of enum key.
    /// </summary>
    public EnumKeyType KeyType { get; }
    
    /// <summary>
    /// Custom attribute for specifying enum key types.
    /// </summary>
    /// <param name="keyType">The type of enum key.</param>
    public EnumKeyAttribute(EnumKeyType keyType)
    {
        // Marks a string field as holding a key of this kind.
        KeyType = keyType;
    }
}
