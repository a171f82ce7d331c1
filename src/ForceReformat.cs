using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Forces a rebuild of a RectTransform immediately on every LateUpdate.
/// </summary>
public class ForceReformat : MonoBehaviour
{
    /// <summary>
    /// Forces a rebuild of a RectTransform immediately on every LateUpdate.
    /// </summary>
    private void LateUpdate()
    {
        // Rebuilds every frame after Update, so layout changes made during the frame are visible
        // before rendering; the cost is paid each frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }
}
