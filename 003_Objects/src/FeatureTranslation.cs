/*
 * A help text line: a localization key, with fallbackText used when the key is empty.
 */
using System;

[Serializable]
public class FeatureTranslation
{
    public string translationKey;
    public string fallbackText;
}
