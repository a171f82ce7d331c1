using System;
using BinaryCharm.UI.TextColorButtons;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A specialized class for replacing text and button color properties at runtime.
/// </summary>
/// <remarks>
/// This class inherits from the <see cref="ColorReplaceBase"/> and provides functionality
/// for applying color configurations to a <see cref="TMP_TextColorButton"/> instance.
/// </remarks>
public class TextColorButtonColorReplace : ColorReplaceBase
{
    /// <summary>
    /// Holds a reference to a <see cref="TMP_TextColorButton"/> element where
    /// color properties can be replaced dynamically based on configurated keys.
    /// </summary>
    [SerializeField]
    private TMP_TextColorButton button;

    /// <summary>
    /// Holds the key name used to override the normal color of a button element based on a color configuration.
    /// </summary>
    [EnumKey(EnumKeyType.Color)]
    [SerializeField]
    private string buttonNormalColorKey;

    /// <summary>
    /// Holds the key value associated with the highlighted color for a button.
    /// Used to dynamically assign a specific color to the button's highlighted state
    /// based on a configuration or service.
    /// </summary>
    [EnumKey(EnumKeyType.Color)]
    [SerializeField]
    private string buttonHighlightedColorKey;

    /// <summary>
    /// Key used to override the pressed state color of a button at runtime.
    /// </summary>
    [EnumKey(EnumKeyType.Color)]
    [SerializeField]
    private string buttonPressedColorKey;

    /// <summary>
    /// Key for overriding the button's selected state color at runtime.
    /// </summary>
    [EnumKey(EnumKeyType.Color)]
    [SerializeField]
    private string buttonSelectedColorKey;

    /// <summary>
    /// Holds the key for identifying the text color normal color to be replaced at runtime.
    /// </summary>
    [EnumKey(EnumKeyType.Color)]
    [SerializeField]
    private string textNormalColorKey;

    /// <summary>
    /// Holds a reference to the key used to retrieve and replace the highlighted text color dynamically.
    /// </summary>
    [EnumKey(EnumKeyType.Color)]
    [SerializeField]
    private string textHighlightedColorKey;

    /// <summary>
    /// A serialized field used to store the key associated with the pressed color configuration of the text.
    /// </summary>
    [EnumKey(EnumKeyType.Color)]
    [SerializeField]
    private string textPressedColorKey;

    /// <summary>
    /// Key name used to retrieve the selected state color of a text element from the general configuration service.
    /// </summary>
    [EnumKey(EnumKeyType.Color)]
    [SerializeField]
    private string textSelectedColorKey;

    /// <summary>
    /// Replaces the colors of the button and its associated text based on the defined key values.
    /// </summary>
    protected override void ReplaceColors()
    {
        GeneralConfigService configService = ServiceLocator.Get<GeneralConfigService>();
        
        // Both the button colours and the text colours are struct copies and must be assigned back
        // to take effect.
        var colorBlock = button.colors;
        
        colorBlock.normalColor = configService.GetColor(buttonNormalColorKey);
        colorBlock.highlightedColor = configService.GetColor(buttonHighlightedColorKey);
        colorBlock.pressedColor = configService.GetColor(buttonPressedColorKey);
        colorBlock.selectedColor = configService.GetColor(buttonSelectedColorKey);
        
        // The background states are applied before the text states; the two sets are independent.
        button.colors = colorBlock;
        
        // The text colours use a separate block of four states, which mirror the button states.
        var textColorBlock = button.textColors;
        
        textColorBlock.textNormalColor = configService.GetColor(textNormalColorKey);
        textColorBlock.textHighlightedColor = configService.GetColor(textHighlightedColorKey);
        textColorBlock.textPressedColor = configService.GetColor(textPressedColorKey);
        textColorBlock.textSelectedColor = configService.GetColor(textSelectedColorKey);
        
        // Without this assignment the text colour changes would be lost.
        button.textColors = textColorBlock;
    }

    /// <summary>
    /// Returns the type of the target component for color replacement.
    /// </summary>
    /// <returns>The type of the target component for color replacement.</returns>
    protected override Type GetTargetComponentType()
    {
        return typeof(TMP_TextColorButton);
    }

    /// <summary>
    /// Sets a specified component to the <see cref="button"/> field.
    /// </summary>
    /// <param name="component">The component to assign to the <see cref="button"/> field.</param>
    protected override void SetComponentField(Component component)
    {
        // A component of another type leaves the field null and the next Awake throws.
        button = component as TMP_TextColorButton;
    }
}
