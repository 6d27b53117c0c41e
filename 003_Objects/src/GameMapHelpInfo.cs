/*
 * Pairs a map with the list of help entries included for it.
 */
using System;
using System.Collections.Generic;

[Serializable]
public partial class GameMapHelpInfo
{
    public EMap map;
    public List<MapHelpValue> includedHelpInfo;
}
