using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Replaces colors of button elements based on configuration keys.
/// </summary>
/// <remarks>
/// This class inherits from <see cref="ColorReplaceBase"/> and provides the functionality
/// to override or replace the colors of a <see cref="Button"/> component with predefined or configured
/// color values during runtime.
/// </remarks>
public class ButtonColorReplace : ColorReplaceBase
{
    /// <summary>
    /// A serialized field representing a button whose colors can be replaced based on the specified configuration keys.
    /// </summary>
    [SerializeField]
    private Button button;

    /// <summary>
    /// Holds the key for configuring the normal color of the button element.
    /// </summary>
    [EnumKey(EnumKeyType.Color)]
    [SerializeField]
    private string buttonNormalColorKey;

    /// <summary>
    /// Holds a reference to the color key used to override the highlighted color of a button element.
    /// </summary>
    [EnumKey(EnumKeyType.Color)]
    [SerializeField]
    private string buttonHighlightedColorKey;

    /// <summary>
    /// A serialized field holding the configuration key for the pressed state color of a button element.
    /// </summary>
    [EnumKey(EnumKeyType.Color)]
    [SerializeField]
    private string buttonPressedColorKey;

    /// <summary>
    /// Key used to replace the color of the selected button element. The key's value determines which color setting
    /// is applied to the selected state of the `Button` component.
    /// </summary>
    [EnumKey(EnumKeyType.Color)]
    [SerializeField]
    private string buttonSelectedColorKey;

    /// <summary>
    /// Replaces the colors of the associated button based on the configuration provided.
    /// This method sets the normal, highlighted, pressed, and selected colors
    /// of the button according to the predefined color keys and configuration service.
    /// </summary>
    protected override void ReplaceColors()
    {
        GeneralConfigService configService = ServiceLocator.Get<GeneralConfigService>();

        // ColorBlock is a struct, so this is a copy; changes take effect only when it is assigned
        // back below.
        var colorBlock = button.colors;

        // Each key is resolved through the config service in Awake, so config changes made after
        // Awake are not picked up here.
        colorBlock.normalColor = configService.GetColor(buttonNormalColorKey);
        colorBlock.highlightedColor = configService.GetColor(buttonHighlightedColorKey);
        colorBlock.pressedColor = configService.GetColor(buttonPressedColorKey);
        colorBlock.selectedColor = configService.GetColor(buttonSelectedColorKey);

        // Assigning the whole block back is what applies the new colours; the other fields of the
        // copy stay as they were.
        button.colors = colorBlock;
    }

    /// <summary>
    ///	Gets the type of the target component.
    /// </summary>
    /// <returns>
    /// Returns the type of the target component, which is <see cref="Button"/>.
    /// </returns>
    protected override Type GetTargetComponentType()
    {
        return typeof(Button);
    }

    /// <summary>
    /// Sets the target component for this color replacement.
    /// </summary>
    /// <param name="component">The component of type <see cref="Button"/> to set.</param>
    protected override void SetComponentField(Component component)
    {
        // A component of another type leaves the field null, and ReplaceColors would then throw in
        // Awake.
        button = component as Button;
    }
}
