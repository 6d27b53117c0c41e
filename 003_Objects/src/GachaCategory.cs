using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A claw machine's collection: its name, its machine and its prizes; obtained once all are won (kept in PlayerPrefs).</summary>
[Serializable]
public class GachaCategory
{
    public string collectionName;
    public string machineName;
    public List<string> prizeNames = new List<string>();

    /// <summary>The collection is marked obtained.</summary>
    public void CheckCollectionObtained()
    {
        PlayerPrefs.SetInt("GachaCollection_" + collectionName, 1);
        PlayerPrefs.Save();
    }
}

/// <summary>The claw machines' collections, in the order of their tasks.</summary>
public class GachaPrizeDetailsList : Singleton<GachaPrizeDetailsList>
{
    public List<GachaCategory> categories = new List<GachaCategory>();
}
