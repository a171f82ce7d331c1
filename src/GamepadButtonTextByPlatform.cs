using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

/// <summary>
/// A Unity MonoBehaviour that sets the text of a TextMeshProUGUI
/// component based on the hosting platform.
/// </summary>
public class GamepadButtonTextByPlatform : MonoBehaviour
{
    /// <summary>
    /// Represents a mapping between a platform and its corresponding string value.
    /// </summary>
    [Serializable]
    public class PlatformStringPair
    {
        /// <summary>
        /// Specifies the target platform for associating a custom string value.
        /// </summary>
        public Platforms platform;

        /// <summary>
        /// The string associated with the specified platform.
        /// </summary>
        public string text;
    }

    /// <summary>
    /// A list of platform-string pairs used to map platforms to specific string values in a serialized format.
    /// </summary>
    /// <remarks>
    /// This serialized field allows configuration within the Unity Inspector, enabling association of specific
    /// platforms with corresponding string values. The values in the list are used for runtime lookups to retrieve
    /// platform-specific string values.
    /// </remarks>
    [SerializeField]
    private List<PlatformStringPair> platformStrings = new();

    /// <summary>
    /// A serialized reference to a Text UI element where platform-specific text will be displayed.
    /// This variable is used to dynamically update the displayed text based on the current platform.
    /// </summary>
    [SerializeField]
    private TMP_Text text;

    /// <summary>
    /// Sets the text to a predefined value in the hierarchy.
    /// </summary>
    private void Awake()
    {
        // Always uses WindowsStandalone, whatever the platform actually running.
        SetTextForPlatform(Platforms.WindowsStandalone);
    }

    /// <summary>
    /// Sets the text to a predefined value in the hierarchy.
    /// </summary>
    /// <param name="platform">The predefined value to set.</param>
    private void SetTextForPlatform(Platforms platform)
    {
        // Only the first match is used, so later duplicates for the same platform are ignored.
        List<PlatformStringPair> mapping = platformStrings.Where((pair) => pair.platform == platform).ToList();
        // With no entry for the platform, mapping is empty and indexing it throws.
        text.text = mapping[0].text;
    }
}
