/*
 * Holds button colours editable in the inspector, grouped in nested serializable classes with
 * defaults from the field initializers, and reaches the Theme through SingletonComponent<Theme>.
 */
using System;
using UnityEngine;

/// <summary>
/// The colours of the current UI theme.
/// </summary>
public class Theme : MonoBehaviour
{
    [Serializable]
    public class CooldownButtonColors
    {
        public Color startColor = Color.gray;
        public Color endColor = Color.white;
        public Color cooldownColor = Color.white;
        public Color invisibleColor = Color.clear;
    }

    [Serializable]
    public class ButtonColors
    {
        public CooldownButtonColors cooldownButton = new();
        public Color ReadyButton = Color.white;
    }

    public ButtonColors buttons = new();

    public static Theme instance => SingletonComponent<Theme>.instance;
}
