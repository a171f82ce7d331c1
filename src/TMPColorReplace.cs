using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A class that replaces the color of a TMP_Text component based on a configuration key.
/// </summary>
public class TMPColorReplace : ColorReplaceBase
{
    /// <summary>
    /// Serialized private field that holds a reference to a <see cref="TMP_Text"/> component.
    /// Used to dynamically replace or modify the text color during runtime.
    /// </summary>
    [SerializeField]
    private TMP_Text text;

    /// <summary>
    /// Key used to identify the text color to use for TMP_Text in the color replacement service.
    /// </summary>
    [EnumKey(EnumKeyType.Color)]
    [SerializeField]
    private string textColorKey;

    /// <summary>
    /// Replaces the colors of components by applying color overrides during runtime.
    /// </summary>
    protected override void ReplaceColors()
    {
       // Sets a single colour at Awake; a later colour change on the text is not overwritten
       // again.
       text.color = ServiceLocator.Get<GeneralConfigService>().GetColor(textColorKey);
    }

    /// <summary>
    /// Gets the type of the target component.
    /// </summary>
    /// <returns>
    /// Returns a <see cref="System.Type"/> representing <see cref="TMPro.TMP_Text"/>.
    /// </returns>
    protected override Type GetTargetComponentType()
    {
        return typeof(TMP_Text);
    }

    /// <summary>
    /// Sets the specified component to the target field.
    /// </summary>
    /// <param name="component">The component to be assigned to the field.</param>
    protected override void SetComponentField(Component component)
    {
        // A component of another type leaves the field null.
        text = component as TMP_Text;
    }
}
