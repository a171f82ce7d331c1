using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Replaces the colors of Image components.
/// </summary>
/// <remarks>
/// This class replaces the color of an Image based on a specified configuration key.
/// </remarks>
public class ImageColorReplace : ColorReplaceBase
{
    /// <summary>
    /// Holds the target Image component to be modified.
    /// </summary>
    [SerializeField]
    private Image image;

    /// <summary>
    /// Specifies the key used for determining the image color.
    /// </summary>
    [EnumKey(EnumKeyType.Color)]
    [SerializeField]
    private string imageColorKey;

    /// <summary>
    /// Replaces the colors of components by applying color overrides during runtime.
    /// </summary>
    protected override void ReplaceColors()
    {
        // Runs once in Awake; the image field must be assigned or this throws.
        image.color = ServiceLocator.Get<GeneralConfigService>().GetColor(imageColorKey);
    }

    /// <summary>
    /// Gets the type of the target component.
    /// </summary>
    /// <returns>
    /// Returns a <see cref="System.Type"/> representing <see cref="UnityEngine.UI.Image"/>.
    /// </returns>
    protected override Type GetTargetComponentType()
    {
        return typeof(Image);
    }

    /// <summary>
    /// Sets the specified component to the target field.
    /// </summary>
    /// <param name="component">The component to be assigned to the field.</param>
    protected override void SetComponentField(Component component)
    {
        // A component that is not an Image leaves the field null.
        image = component as Image;
    }
}
