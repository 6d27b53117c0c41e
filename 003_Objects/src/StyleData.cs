/*
 * Stores color styles as an asset made from the editor's Create menu: one list per map and one
 * list shared by every map, each keyed by EStyleType. Lookups scan the lists in order and return
 * the first match. When nothing matches, they log and return a default Style, whose color has all
 * four components at zero and is therefore fully transparent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "Style Data", menuName = "Scriptable Objects/Style Data")]
public partial class StyleData : RaldeTra
{
    [System.Serializable]
    public enum EStyleCategory
    {
        None,
        Map,
        MapShared,
        Basic,
        Popup,
        CloseButton,
        Background,
        Highlight,
        ExtraBg,
        SecondaryButton,
        Tutorial,
        Tooltip,
        Accent,
        SecondaryAccent,
        MapExtra,
        Special,
        Timer,
    }

    [System.Serializable]
    public enum EStyleType
    {
        None,
        ChatBackground,
        ChatSendButton,
        ChatMessageBackground,
        TaskBarBackground,
        TaskProgressBar,
        TaskName,
        MeetingBackground,
        ChatSendButtonShadow,
        MeetingChatActiveFill,
        ChatText,
        ChatHeaderBackground,
        MeetingDisabledBanner,
        ChatSystemMessage,

        /// <summary>
        /// Unity stores enum fields by number, and explicit values restart the count here and at
        /// 200. Adding members at the end of a block keeps saved assets valid, while inserting one
        /// earlier shifts the later members of that block.
        /// </summary>
        AssassinVotingBackground = 100,
        ControllerHighlightColor,

        /// <summary>The four ranks of a general style category (StyleManager.GetStyle).</summary>
        Primary = 200,
        Secondary,
        Tertiary,
        Quaternary,
    }

    [System.Serializable]
    public partial class GraphicStyle
    {
        /// <summary>
        /// Pairs a UI graphic with the style type whose color StyleHandler applies to it.
        /// </summary>
        public EStyleType styleType;
        public Graphic graphic;
    }

    [System.Serializable]
    public struct Style
    {
        [SearchableEnumString(typeof(EStyleType))]
        public string styleName;
        [SearchableEnum]
        public EStyleType styleType;
        public Color color;

        public void SetStyle(Graphic graphic)
        {
            // A null target logs an error and returns without throwing.
            if (graphic == null)
            {
                Debug.LogError("graphic is null, can't set style!");
                return;
            }

            graphic.color = color;
        }

        public void SetStyle(Graphic[] graphics)
        {
            if (graphics == null)
            {
                Debug.LogError("graphic is null, can't set style!");
                return;
            }

            foreach (Graphic graphic in graphics)
            {
                graphic.color = color;
            }
        }
    }

    [System.Serializable]
    public class MapStyle
    {
        [SearchableEnumString(typeof(EMap))]
        public string mapName;
        public EMap map;
        public Style[] styles;

        public Style GetStyle(EStyleType styleType)
        {
            // None returns the default style without logging, unlike an unmatched type.
            if (styleType == EStyleType.None)
                return default(Style);

            // With duplicate entries for one type, the first in the array wins.
            foreach (Style style in styles)
            {
                if (style.styleType != styleType)
                    continue;

                return style;
            }

            Debug.LogError($"couldn't find Style data for map style type {styleType}. returning default!");
            return default(Style);
        }
    }

    public List<MapStyle> MapStyles;
    public List<Style> MapSharedStyle;

    public MapStyle GetMapStyle(EMap map)
    {
        foreach (MapStyle mapStyle in MapStyles)
        {
            if (mapStyle.map != map)
                continue;

            return mapStyle;
        }

        // No entry for the map gives null, so callers must check the result before calling
        // GetStyle on it.
        return null;
    }

    public Style GetMapSharedStyle(EStyleType styleType)
    {
        if (styleType == EStyleType.None)
            return default(Style);

        foreach (Style style in MapSharedStyle)
        {
            if (style.styleType != styleType)
                continue;

            return style;
        }

        Debug.LogError($"Failed to find map style sharedby all maps! returning default!");
        return default(Style);
    }
}
