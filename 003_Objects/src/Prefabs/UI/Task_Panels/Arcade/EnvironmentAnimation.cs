/*
 * Pairs one UI Image with a sprite array; [Serializable] lets Unity serialize it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Arcade
{
	[Serializable]
	public partial struct EnvironmentAnimation
    {
        public Image image;

        public Sprite[] sprites;
    }
}
