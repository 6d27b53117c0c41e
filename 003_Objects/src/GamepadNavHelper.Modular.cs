using System;
using UnityEngine;

/// <summary>The helper's navigation between modular buttons: one entry a button, naming its neighbours.</summary>
public partial class GamepadNavHelper
{
    /// <summary>
    /// Where the gamepad goes from one modular button: its neighbours each way (null: nowhere),
    /// the screen padding it may not be scrolled into, and the input axes that move into it
    /// (the left stick's) and out of it (the right stick's).
    /// </summary>
    [Serializable]
    public class ModularNav
    {
        public ModularUIButtonHandler up;
        public ModularUIButtonHandler right;
        public ModularUIButtonHandler down;
        public ModularUIButtonHandler left;

        /// <summary>The padding (left, top, right, bottom) of the screen the button is kept out of.</summary>
        public Vector4 unnavigablePadding;

        public bool useLeftJoystickAxis;
        public bool useRightJoystickAxis;

        /// <summary>The actions that move into the button.</summary>
        public string[] inAxis = new string[0];

        /// <summary>The actions that move out of the button.</summary>
        public string[] outAxis = new string[0];

        /// <summary>The neighbour in the direction (the larger of its axes), or null.</summary>
        public ModularUIButtonHandler Neighbour(Vector2 direction)
        {
            if (direction == Vector2.zero)
                return null;
            if (Mathf.Abs(direction.x) >= Mathf.Abs(direction.y))
                return direction.x > 0 ? right : left;
            return direction.y > 0 ? up : down;
        }
    }

    /// <summary>The navigation of the helper's modular buttons, one entry a button.</summary>
    public ModularNav[] modularNavArray = new ModularNav[0];
}
