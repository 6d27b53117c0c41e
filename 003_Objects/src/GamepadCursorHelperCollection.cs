/*
 * Groups the helpers of one tab; GamepadCursor picks a list by its current tab.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GamepadCursorHelperCollection {
    
    public int columnLength = 0;
    public List<GamepadCursorHelper> gamepadHelpers;
    
}
