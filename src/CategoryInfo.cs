/*
 * CSV row that maps an asset bundle name, a localization key and an integer order id to columns 0,
 * 1 and 2.
 */
using System;
using CsvHelper.Configuration.Attributes;
using UnityEngine;

[Serializable]
public class CategoryInfo
{
    [Index(0)]
    public string AssetBundleName { get; set; }
    
    [Index(1)]
    public string LocalizationKey { get; set; }

    [Index(2)]
    public int OrderId { get; set; }
}
