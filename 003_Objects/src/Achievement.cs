/*
 * Describes one achievement with its rewards, asset and search keywords, and ranks itself through
 * AchievementComparer. Both search-target properties split text into trimmed, lowercase tokens on
 * first read and then cache them. They return null while the source text is null.
 */
using System;

[Serializable]
public partial class Achievement
{
    public int id;
    public string name;
    public string description;
    public bool hidden;
    public string imageUrl;
    public int threshold;
    public int rateLimitInMilliseconds;
    public bool localGame;
    public AchievementRewards rewards;
    public string keywords;
    public string hash;
    public SpriteAssetDownloadable asset;
    public string[] keywordSearchTargets;
    private string[] nameSearchTargets;
    
    public int CompareTo(Achievement other)
    {
        return AchievementComparer.CompareByProgress(this, other);
    }

    public string[] KeywordSearchTargets { get {
        // For example, keywords "Foo, Bar" becomes ["foo", "bar"]. The cached array is reused
        // afterward, so later edits to keywords are not reflected.
        if (keywordSearchTargets == null && keywords != null) {
            keywordSearchTargets = keywords.Split(',');
            for (int i = 0; i < keywordSearchTargets.Length; i++) {
                keywordSearchTargets[i] = keywordSearchTargets[i].Trim().ToLower();
            }
        }
        return keywordSearchTargets;
    } }

    public string[] NameSearchTargets { get {
        if (nameSearchTargets == null && name != null) {
            // Splits on single spaces, so two spaces in a row produce an empty token.
            nameSearchTargets = name.Split(' ');
            for (int i = 0; i < nameSearchTargets.Length; i++) {
                nameSearchTargets[i] = nameSearchTargets[i].Trim().ToLower();
            }
        }
        return nameSearchTargets;
    } }
}
