namespace Objects
{
    /// <summary>
    /// Photon cloud region codes; a region key of the lookup is made of these, joined by dashes.
    /// </summary>
    public enum ERegionOptions
    {
        asia,
        au,
        cae,
        cn,
        eu,
        hk,
        @in,
        jp,
        kr,
        sa,
        tr,
        uae,
        us,
        usw,
        ussc,
        za
    }
}
