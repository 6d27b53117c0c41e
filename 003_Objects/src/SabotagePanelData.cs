/*
 * Describes one sabotage panel: its button style from SabotageButtonType, the SabotageButtonData
 * entries it lists, its panel and frame sprites, and a flag for updating frames.
 */
using System;
using Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;
using Newtonsoft.Json;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SabotagePanelData : RaldeTra
{
    public SabotagePanelData.SabotageButtonType buttonsType;

    public SabotageButtonData[] sabotages;

    public Sprite panel;

    public Sprite additionalPanel;

    public Sprite[] frameSprites;

    public bool updateFrameSprites = true;

    [Serializable]
    public enum SabotageButtonType
    {
        Default,
        Space,
        _80s,
        PunchCard
    }
}
