using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Abstract base class for replacing colors in Unity components.
/// </summary>
/// <remarks>
/// This class provides a foundation for systems that allow replacing the color properties
/// of specific Unity components (e.g., text colors, background colors, etc.) during runtime.
/// Subclasses are expected to define logic for replacing these colors based on certain configuration,
/// such as configuration data or specific settings.
/// </remarks>
public abstract class ColorReplaceBase : MonoBehaviour
{
    /// <summary>
    /// Replaces the colors of components by applying color overrides during runtime.
    /// </summary>
    protected abstract void ReplaceColors();

    /// <summary>
    /// Gets the type of the target component for color replacement.
    /// </summary>
    /// <returns>
    /// A <see cref="Type"/> representing the component type targeted for color replacement.
    /// </returns>
    protected abstract Type GetTargetComponentType();

    /// <summary>
    /// Sets the specified component to the target field.
    /// </summary>
    /// <param name="component">The component to be assigned to the field.</param>
    protected abstract void SetComponentField(Component component);

    /// <summary>
    /// Replaces the colors of components on awake.
    /// </summary>
    /// <remarks>
    /// This method is called when the script instance is being loaded.
    /// </remarks>
    protected virtual void Awake()
    {
        // Runs in Awake, so the target field and the config service must already be ready when
        // this object loads. Subclasses that override Awake must call base to keep the colours.
        ReplaceColors();
    }

    /// <summary>
    /// Sets the target component of the referenced type from this GameObject.
    /// </summary>
    [ContextMenu("Set Target Component Automatically")]
    void SetTargetComponent()
    {
        var componentType = GetTargetComponentType();
        
        var component = GetComponent(componentType);
        // When nothing is found the field is left as it was and only a warning is logged.
        if (component != null)
        {
            SetComponentField(component);
            Debug.Log($"{componentType.Name} component set automatically.");
            return;
        }
        
        Debug.LogWarning($"No {componentType.Name} component found on this GameObject.");
    }
}
