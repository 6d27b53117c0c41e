/*
 * Holds the fill, border and inner colours of one draft role button.
 */
using System;
using UnityEngine;

namespace Handlers.GameHandlers
{
    [Serializable]
    public class RoleColorButton
    {
        public Color fillColor;
        public Color borderColor;

        public Color innerColor;
    }
}
