/*
 * Unlike EnvironmentAnimation, holds an array of Images alongside one sprite array.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Arcade
{
	[Serializable]
	public struct MultiEnvironmentAnimation
    {
        public Image[] images;

        public Sprite[] sprites;
    }
}
