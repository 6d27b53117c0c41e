/*
 * Runs once before the first scene loads and registers gamepad layouts with Unity's Input System
 * for PS4, PS5 and Switch controllers. Each RegisterLayout call binds a layout type to a name and
 * a device matcher, which checks manufacturer, HID interface, a product-name regex and
 * vendorId/productId capabilities. Each RegisterLayoutOverride call passes a JSON layout built
 * from an interpolated verbatim string, where doubled braces become literal JSON braces and
 * doubled quotes become quotes. The Joy-Con overrides form a chain: the HID override names the
 * JoyConLR override as its base through the same constant, and both Joy-Con matchers register
 * under the HID override's name.
 */
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>Registers custom controller layouts with the input system.</summary>
public static class ControllerLayouts
{
    // ====================================================================================================
    /// <summary>Registers custom combined input devices.</summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void RegisterAll()
    {
        // ----------------------------------------------------------------------------------------------------
        // The PS4 & PS5 controllers are different.

        InputSystem.RegisterLayout<PlayStation4DualShock>
            (
                "DualShock",
                new InputDeviceMatcher()
                    .WithManufacturer("Sony Interactive Entertainment")
                    .WithInterface("HID")
                    .WithProduct(@"Wireless Controller")
                    .WithProduct(@"Wireless Controller .*")
                    .WithCapability("vendorId", 0x054c)
                    .WithCapability("productId", 0x05c4)
            );

        // Same matcher shape as the PS4 registration, but with the DualSense product name and its
        // own productId. The two product patterns cover the bare product name and the name
        // followed by a space and any further text, such as a numbered suffix. The layout name is
        // the same "DualShock" string the PS4 type uses and the common override below extends.
        InputSystem.RegisterLayout<PlayStation5DualSense>
            (
                "DualShock",
                new InputDeviceMatcher()
                    .WithManufacturer("Sony Interactive Entertainment")
                    .WithInterface("HID")
                    .WithProduct(@"DualSense Wireless Controller")
                    .WithProduct(@"DualSense Wireless Controller .*")
                    .WithCapability("vendorId", 0x054C)
                    .WithCapability("productId", 0x0CE6)
            );

        // ----------------------------------------------------------------------------------------------------
        // Common layout shared by the PS4 & PS5 controllers.

        const string DualShockCommonControlScheme = "DualShock";

        // ------------------------------------------------------------------------------------------------------------

        InputSystem.RegisterLayoutOverride
            (
            $@"
                {{
                    ""name"" : ""{DualShockCommonControlScheme}"",
                    ""extend"" : ""DualShock"",
                    ""commonUsages"" : [ ""Left"", ""Right"" ],
                    ""devices"" : [
                        {{
                            ""interface"" : ""HID""
                        }}
                    ],
                    ""controls"": [
                        {{ ""name"": ""leftStick"", ""layout"": ""Stick"", ""usages"": [ ""LeftStick"" ],  ""noisy"": true }},
                        {{ ""name"": ""rightStick"", ""layout"": ""Stick"",  ""usages"": [ ""RightStick"" ], ""noisy"": true }},
                        {{ ""name"": ""leftStickPress"", ""layout"": ""Button"",  ""usages"": [ ""LeftStickPress"" ] }},
                        {{ ""name"": ""rightStickPress"", ""layout"": ""Button"", ""usages"": [ ""RightStickPress"" ] }},
                        {{ ""name"": ""start"", ""layout"": ""Button"", ""usages"": [ ""Start"", ""Menu"" ] }},
                        {{ ""name"": ""select"", ""layout"": ""Button"", ""usages"": [ ""Select"", ""View"" ]  }},
                        {{ ""name"": ""leftShoulder"", ""layout"": ""Button"", ""usages"": [ ""LeftShoulder"", ""BumperLeft"" ] }},
                        {{ ""name"": ""rightShoulder"", ""layout"": ""Button"", ""usages"": [ ""RightShoulder"", ""BumperRight"" ] }},
                        {{ ""name"": ""leftTrigger"", ""layout"": ""Axis"", ""usages"": [ ""LeftTrigger"", ""LeftTriggerButton"" ] }},
                        {{ ""name"": ""rightTrigger"", ""layout"": ""Axis"", ""usages"": [ ""RightTrigger"", ""RightTriggerButton"" ] }},
                        {{ ""name"": ""buttonSouth"", ""layout"": ""Button"", ""usages"": [ ""ButtonSouth"" ] }},
                        {{ ""name"": ""buttonEast"", ""layout"": ""Button"", ""usages"": [ ""ButtonEast"" ]  }},
                        {{ ""name"": ""buttonWest"", ""layout"": ""Button"", ""usages"": [ ""ButtonWest"" ] }},
                        {{ ""name"": ""buttonNorth"", ""layout"": ""Button"", ""usages"": [ ""ButtonNorth"" ]  }},
                        {{ ""name"": ""dpad"", ""layout"": ""Dpad"",
                            ""usages"": [ ""Dpad"", ""PrimaryDpad"" ],
                            ""controls"":[
                                ""dpad/up"",
                                ""dpad/down"",
                                ""dpad/left"",
                                ""dpad/right""
                            ]
                        }},
                        {{ ""name"": ""dpad/up"", ""useStateFrom"": ""dpad/y"", ""parameters"": ""clamp=2,clampMin=0,clampMax=1"", ""synthetic"": true}},
                        {{ ""name"": ""dpad/down"", ""useStateFrom"": ""dpad/y"", ""parameters"": ""clamp=2,clampMin=-1,clampMax=0,invert=true"", ""synthetic"": true}},
                        {{ ""name"": ""dpad/right"", ""useStateFrom"": ""dpad/x"", ""parameters"": ""clamp=2,clampMin=0,clampMax=1"", ""synthetic"": true}},
                        {{ ""name"": ""dpad/left"", ""useStateFrom"": ""dpad/x"", ""parameters"": ""clamp=2,clampMin=-1,clampMax=0,invert=true"", ""synthetic"": true}}
                    ]
                }}
            "
            );

        // ----------------------------------------------------------------------------------------------------
        // The NINTENDO Switch Joycon is actually DIFFERENT still.

        InputSystem.RegisterLayout<NintendoSwitchJoycon>
            (
                "NintendoSwitchProController",
                new InputDeviceMatcher()
                    .WithManufacturer("Nintendo Co., Ltd.")
                    .WithInterface("HID")
                    .WithProduct(@"Wireless Gamepad")
                    .WithProduct(@"Wireless Gamepad .*")
                    .WithCapability("vendorId", 0x057e)
                    .WithCapability("productId", 0x2006)
            );

        // ------------------------------------------------------------------------------------------------------------
        // Typical use, the joycons is registered indivifially instead of as a pair.
        // Register A Common Scheme That treats ALL connections of the joycon in the same way.

        const string JoyconDualShockCommonControlScheme = "JoyConLR";

        // Declares the same standardized control set as the DualShock override, plus zl and zr
        // axes, so game code can look up controls by usage on either controller family. The four
        // dpad directions are synthetic buttons that read from dpad/y or dpad/x, with clamp
        // parameters splitting each axis into halves. For example, with dpad/y at -1, "up" clamps
        // to the range 0..1 and gives 0, while "down" clamps to -1..0, giving -1, then inverts to
        // 1, so only down reads as pressed. The sticks are marked noisy so their small drift is
        // not treated like a button press.
        InputSystem.RegisterLayoutOverride
            (
            $@"
                {{
                    ""name"" : ""{JoyconDualShockCommonControlScheme}"",
                    ""extend"" : ""NintendoSwitchProControllerHID"",
                    ""commonUsages"" : [ ""Left"", ""Right"" ],
                    ""devices"" : [
                        {{
                            ""interface"" : ""HID""
                        }}
                    ],
                    ""controls"": [
                        {{ ""name"": ""leftStick"", ""layout"": ""Stick"", ""usages"": [ ""LeftStick"" ],  ""noisy"": true }},
                        {{ ""name"": ""rightStick"", ""layout"": ""Stick"",  ""usages"": [ ""RightStick"" ], ""noisy"": true }},
                        {{ ""name"": ""leftStickPress"", ""layout"": ""Button"",  ""usages"": [ ""LeftStickPress"" ] }},
                        {{ ""name"": ""rightStickPress"", ""layout"": ""Button"", ""usages"": [ ""RightStickPress"" ] }},
                        {{ ""name"": ""start"", ""layout"": ""Button"", ""usages"": [ ""Start"", ""Menu"" ] }},
                        {{ ""name"": ""select"", ""layout"": ""Button"", ""usages"": [ ""Select"", ""View"" ]  }},
                        {{ ""name"": ""leftShoulder"", ""layout"": ""Button"", ""usages"": [ ""LeftShoulder"", ""BumperLeft"" ] }},
                        {{ ""name"": ""rightShoulder"", ""layout"": ""Button"", ""usages"": [ ""RightShoulder"", ""BumperRight"" ] }},
                        {{ ""name"": ""leftTrigger"", ""layout"": ""Axis"", ""usages"": [ ""LeftTrigger"", ""LeftTriggerButton"" ] }},
                        {{ ""name"": ""rightTrigger"", ""layout"": ""Axis"", ""usages"": [ ""RightTrigger"", ""RightTriggerButton"" ] }},
                        {{ ""name"": ""zl"", ""layout"": ""Axis"", ""usages"": [ ""ZL"" ] }},
                        {{ ""name"": ""zr"", ""layout"": ""Axis"", ""usages"": [ ""ZR"" ] }},
                        {{ ""name"": ""buttonSouth"", ""layout"": ""Button"", ""usages"": [ ""ButtonSouth"" ] }},
                        {{ ""name"": ""buttonEast"", ""layout"": ""Button"", ""usages"": [ ""ButtonEast"" ]  }},
                        {{ ""name"": ""buttonWest"", ""layout"": ""Button"", ""usages"": [ ""ButtonWest"" ] }},
                        {{ ""name"": ""buttonNorth"", ""layout"": ""Button"", ""usages"": [ ""ButtonNorth"" ]  }},
                        {{ ""name"": ""dpad"", ""layout"": ""Dpad"",
                            ""usages"": [ ""Dpad"", ""PrimaryDpad"" ],
                            ""controls"":[
                                ""dpad/up"",
                                ""dpad/down"",
                                ""dpad/left"",
                                ""dpad/right""
                            ]
                        }},
                        {{ ""name"": ""dpad/up"", ""useStateFrom"": ""dpad/y"", ""parameters"": ""clamp=2,clampMin=0,clampMax=1"", ""synthetic"": true}},
                        {{ ""name"": ""dpad/down"", ""useStateFrom"": ""dpad/y"", ""parameters"": ""clamp=2,clampMin=-1,clampMax=0,invert=true"", ""synthetic"": true}},
                        {{ ""name"": ""dpad/right"", ""useStateFrom"": ""dpad/x"", ""parameters"": ""clamp=2,clampMin=0,clampMax=1"", ""synthetic"": true}},
                        {{ ""name"": ""dpad/left"", ""useStateFrom"": ""dpad/x"", ""parameters"": ""clamp=2,clampMin=-1,clampMax=0,invert=true"", ""synthetic"": true}}
                    ]
                }}
            "
            );

        // ------------------------------------------------------------------------------------------------------------
        // HID MODE.

        const string JoyconDualShockCommonControlSchemeHID = "JoyconLeftRightHID";

        // Extends the JoyConLR override rather than a device layout, so renaming that constant
        // changes this base as well. These entries re-declare the triggers and orientation, plus a
        // one-bit littleRumble/fixedFrequency button at bit 4 whose default state is 1, and an
        // "end" control, all with the BIT format. commonUsages Left and Right let a device carry a
        // left or right usage tag, so the two Joy-Cons can be told apart while sharing one layout.
        InputSystem.RegisterLayoutOverride
            (
            $@"
                {{
                    ""name"" : ""{JoyconDualShockCommonControlSchemeHID}"",
                    ""extend"" : ""{JoyconDualShockCommonControlScheme}"",
                    ""commonUsages"" : [ ""Left"", ""Right"" ],
                    ""devices"" : [
                        {{
                            ""interface"" : ""HID""
                        }}
                    ],
                    ""controls"": [
                        {{ ""name"": ""littleRumble/fixedFrequency"", ""layout"": ""Button"", ""format"": ""BIT"", ""bit"": 4, ""sizeInBits"": 1, ""defaultState"": ""1"" }},
                        {{ ""name"": ""leftTrigger"", ""layout"": ""Axis"", ""format"": ""BIT"" }},
                        {{ ""name"": ""rightTrigger"", ""layout"": ""Axis"", ""format"": ""BIT"" }},
                        {{ ""name"": ""orientation"", ""layout"": ""Quaternion"", ""format"": ""BIT"" }},
                        {{ ""name"": ""end"", ""format"": ""BIT"" }}
                    ]
                }}
            "
            );

        // Registers the left Joy-Con type under the HID override's name so it picks up those
        // controls. The escaped parentheses make the regex match the literal text "Joy-Con (L)",
        // optionally followed by a space and more text. Its vendorId and productId are the same as
        // the "Wireless Gamepad" matcher above, so the product-name pattern is the property that
        // separates the two registrations.
        InputSystem.RegisterLayout<NintendoSwitchJoyconLeftHID>
            (
                JoyconDualShockCommonControlSchemeHID,
                new InputDeviceMatcher()
                    .WithManufacturer("Nintendo Co., Ltd.")
                    .WithInterface("HID")
                    .WithProduct(@"Joy-Con \(L\)")
                    .WithProduct(@"Joy-Con \(L\) .*")
                    .WithCapability("vendorId", 0x057e)
                    .WithCapability("productId", 0x2006)
            );

        // Mirrors the left Joy-Con registration for the right one, using the "(R)" product pattern
        // and a different productId, under the same layout name, so both halves of a pair are
        // handled the same way when connected one at a time.
        InputSystem.RegisterLayout<NintendoSwitchJoyconRightHID>
            (
                JoyconDualShockCommonControlSchemeHID,
                new InputDeviceMatcher()
                    .WithManufacturer("Nintendo Co., Ltd.")
                    .WithInterface("HID")
                    .WithProduct(@"Joy-Con \(R\)")
                    .WithProduct(@"Joy-Con \(R\) .*")
                    .WithCapability("vendorId", 0x057e)
                    .WithCapability("productId", 0x2007)
            );
    }
}
