/// <summary>
/// Kinds of config key that <see cref="EnumKeyAttribute"/> can mark.
/// </summary>
public enum EnumKeyType
{
    Color,
    Bool
}
