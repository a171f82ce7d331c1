/*
 * Reads the categories JSON from Resources once, in the constructor, and sorts it by OrderId into
 * a list, so index 0 holds the lowest OrderId. Both getters index that list, and an index outside
 * 0 to CategoriesCount − 1 throws ArgumentOutOfRangeException.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Provides the art categories of the generated categories file, ordered by
/// <see cref="CategoryInfo.OrderId"/>.
/// </summary>
public class CategoriesAssetsProviderService
{
    private static readonly string CATEGORIES_RESOURCE_PATH = "Generated/Categories";

    private readonly List<CategoryInfo> categories;

    public int CategoriesCount => categories.Count;

    public CategoriesAssetsProviderService()
    {
        // OrderBy is stable, so categories sharing an OrderId keep their order from the file.
        categories = FileHelpers.ReadObjectFromResourceJson<List<CategoryInfo>>(CATEGORIES_RESOURCE_PATH)
            .OrderBy(category => category.OrderId)
            .ToList();
    }

    public string GetCategoryLocalizationKeyByIndex(int index)
    {
        return categories[index].LocalizationKey;
    }

    public string GetAssetBundleNameByIndex(int index)
    {
        return categories[index].AssetBundleName;
    }
}
