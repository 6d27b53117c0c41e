/// <summary>
/// The mode's menu texts and whether it can be played, read from its menu entry.
/// </summary>
public partial struct GameModeData
{
    public string Title => menuInfos?.name;
    public string TitleKey => menuInfos?.translate_id;
    public string Description => menuInfos?.description;
    /// <summary>The description's translation key: the title's key with "_DESC".</summary>
    public string DescriptionKey => menuInfos?.translate_id == null ? null : menuInfos.translate_id + "_DESC";
    /// <summary>A mode can be played unless its menu entry is hidden.</summary>
    public bool Playable => menuInfos != null && !menuInfos.isHidden;
}
