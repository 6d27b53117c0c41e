/*
 * Help text lines and an icon shared by the listed map ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MapFeatureTranslation
{
    public List<int> mapIds;
    public List<FeatureTranslation> featureTranslations;
    public Sprite icon;
}
