/*
 * Serializable class holding one Sprite array, set directly or through its constructor.
 */
using System;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Arcade
{
    [Serializable]
    public partial class SpriteArray
    {
        public Sprite[] sprites;

        public SpriteArray(Sprite[] sprites)
        {
            this.sprites = sprites;
        }
    }
}
