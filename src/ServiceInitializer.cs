/*
 * Registers the shared services with the locator during Awake. The -100 execution order makes this
 * run before the Awake and Start of scripts at the default order. The locator is cleared when this
 * object is destroyed.
 */
using UnityEngine;

/// <summary>Initializes all services.</summary>
[DefaultExecutionOrder(-100)]
public class ServiceInitializer : MonoBehaviour
{
    [SerializeField] private ButtonStripManager buttonStripManager;
    [SerializeField] private InputManager inputManager;
    
    private void Awake()
    {
        ServiceLocator.Register<GeneralConfigService>(new GeneralConfigService());
        ServiceLocator.Register<AssetBundleService>(new AssetBundleService());
        ServiceLocator.Register<LocalizationInfoService>(new LocalizationInfoService());
        ServiceLocator.Register<CategoriesAssetsProviderService>(new CategoriesAssetsProviderService());
        ServiceLocator.Register<FontService>(new FontService());
        // These two services wrap scene objects assigned in the inspector, so both fields must be
        // set.
        ServiceLocator.Register<ButtonStripService>(new ButtonStripService(buttonStripManager));
        ServiceLocator.Register<InputManagerService>(new InputManagerService(inputManager));
        ServiceLocator.Register<PlayerPrefsService>(new PlayerPrefsService());
    }

    private void OnDestroy()
    {
        // After this runs, components that look up services no longer find any registered.
        ServiceLocator.Clear();
    }
}
