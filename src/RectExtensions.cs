using UnityEngine;

/// <summary>
/// Extension methods for converting rectangles between local and world space.
/// </summary>
internal static class RectExtensions
{
    /// <summary>
    /// Converts a rectangle from the local space of the given transform to world space.
    /// </summary>
    /// <param name="r">The rectangle in local space.</param>
    /// <param name="transform">The transform that defines the local space.</param>
    /// <returns>The rectangle in world space.</returns>
    public static Rect Transform(this Rect r, Transform transform)
    {
        // Only the min and max corners are mapped, so under rotation the result is the rectangle
        // spanned by those two points, not the bounds of the rotated shape.
        return new Rect
        {
            min = transform.TransformPoint(r.min),
            max = transform.TransformPoint(r.max)
        };
    }

    /// <summary>
    /// Converts a rectangle from world space to the local space of the given transform.
    /// </summary>
    /// <param name="r">The rectangle in world space.</param>
    /// <param name="transform">The transform that defines the local space.</param>
    /// <returns>The rectangle in local space.</returns>
    public static Rect InverseTransform(this Rect r, Transform transform)
    {
        // Same two-corner rule as Transform; with a flipping scale min can come out greater than
        // max, giving a negative width or height.
        return new Rect
        {
            min = transform.InverseTransformPoint(r.min),
            max = transform.InverseTransformPoint(r.max)
        };
    }
}
