using UnityEngine;
using TMPro;

/// <summary>
/// Replaces the font of a TextMeshProUGUI element with a configured font type.
/// </summary>
/// <remarks>
/// This class uses the serialized FontType property to determine which specific font to
/// replace in the target TextMeshProUGUI component during runtime.
/// </remarks>
public class FontReplace : MonoBehaviour
{
    /// <summary>
    /// Serialized field that determines the type of font to replace.
    /// This value is used to fetch the appropriate font from the font service configuration.
    /// </summary>
    [SerializeField]
    FontType fontType;

    /// <summary>
    /// A reference to the TextMeshProUGUI component that will have its font replaced.
    /// This component is modified at runtime based on the specified FontType.
    /// </summary>
    [SerializeField]
    TextMeshProUGUI text;

    /// <summary>
    /// Overrides the font of the attached TextMeshProUGUI component at runtime.
    /// </summary>
    void Awake()
    {
        // Runs in Awake, so FontService must already be registered with the ServiceLocator when
        // this object loads.
        text.font = ServiceLocator.Get<FontService>().GetFont(fontType);
    }
}
