using System;

/// <summary>
/// A script with a resource to load while the loading screen shows.
/// </summary>
public interface IStartupLoader
{
    /// <summary>
    /// Gives the Resources path to load and what to do with the loaded object; false when
    /// nothing is to be loaded.
    /// </summary>
    bool TryGetResourceToLoadInfo(out string resourcePath, out Action<UnityEngine.Object> onResourceLoaded);
}
