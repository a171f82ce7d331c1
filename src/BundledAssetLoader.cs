/*
 * Loads a list of bundled assets one at a time, taking indices alternately from the front and the
 * back of the remaining queue, so for five assets the order is 0, 4, 1, 3, 2. StartLoading loads
 * the first asset synchronously, so index 0 is ready as soon as it returns. Each completion then
 * starts the next load as a coroutine on the supplied MonoBehaviour, which keeps exactly one
 * asynchronous load in flight. Callers poll IsAssetLoaded and GetAssetAtIndex by list index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BundledAssetLoader
{
    public int Count => assetList.Count;

    private readonly MonoBehaviour coroutineStarter;

    private List<IBundledAsset> assetList;
    private readonly HashSet<int> assetsLoading = new HashSet<int>();
    private readonly HashSet<int> assetsLoaded = new HashSet<int>();
    private LinkedList<int> assetsToLoad;
    private bool nextLoadShouldBeForward;

    public BundledAssetLoader(MonoBehaviour coroutineStarter)
    {
        this.coroutineStarter = coroutineStarter;
    }

    /// <summary>
    /// Must run before Unload or Count, since it is the only place that sets assetList and
    /// assetsToLoad. An empty list queues nothing, so nothing loads.
    /// </summary>
    public void StartLoading(List<IBundledAsset> assetList)
    {
        this.assetList = assetList;
        assetsToLoad = new LinkedList<int>(Enumerable.Range(0, this.assetList.Count));
        nextLoadShouldBeForward = true;
        LoadAsset(loadAsync: false);
    }

    /// <summary>
    /// Emptying the queue ends the load chain, and each asset's Unload nulls its pending request,
    /// so a coroutine still in flight will not call OnAssetLoaded afterwards.
    /// </summary>
    public void Unload()
    {
        foreach (var asset in assetList)
        {
            asset.Unload();
        }

        assetsToLoad.Clear();
        assetsLoading.Clear();
        assetsLoaded.Clear();
    }

    public bool IsAssetLoaded(int index)
    {
        return assetsLoaded.Contains(index);
    }

    public UnityEngine.Object GetAssetAtIndex(int index)
    {
        if (!IsAssetLoaded(index))
        {
            return null;
        }

        return assetList[index].LoadedAsset;
    }

    /// <summary>
    /// If the queue is empty this does nothing, which is how the chain of loads stops.
    /// </summary>
    private void LoadAsset(bool loadAsync)
    {
        if (assetsToLoad.Any())
        {
            int indexToLoad;
            if (nextLoadShouldBeForward)
            {
                indexToLoad = assetsToLoad.First();
                assetsToLoad.RemoveFirst();
            }
            else
            {
                indexToLoad = assetsToLoad.Last();
                assetsToLoad.RemoveLast();
            }
            // The direction flips after every pick, which is what alternates between the two ends
            // of the queue.
            nextLoadShouldBeForward = !nextLoadShouldBeForward;
            assetsLoading.Add(indexToLoad);

            var bundledAsset = assetList[indexToLoad];

            if (!loadAsync)
            {
                bundledAsset.LoadAsset();
                OnAssetLoaded(indexToLoad);
            }
            else
            {
                coroutineStarter.StartCoroutine(bundledAsset.LoadAssetAsync(indexToLoad, OnAssetLoaded));
            }
        }
    }

    /// <summary>
    /// Passed as the completion callback, so each finished load marks its index as ready and
    /// immediately starts the next one asynchronously.
    /// </summary>
    private void OnAssetLoaded(int assetListIndex)
    {
        assetsLoading.Remove(assetListIndex);
        assetsLoaded.Add(assetListIndex);
        LoadAsset(loadAsync: true);
    }
}
