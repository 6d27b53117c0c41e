/*
 * Holds an AI entity's name tag, role and role-visibility flag, and flattens them to an object
 * array and back, with the role stored as a short. The role helpers ask
 * PlayerControlAIUtils.RoleNameAndColor for the role's name and colour, and only do so when
 * showRole is set.
 */
using System;
using UnityEngine;

/// <summary>
/// Class used to save player data
/// </summary>
[Serializable]
public partial class AIEntityPropertiesData
{
    public string nameTag;
    public RoleType useRole;
    public bool showRole;

    /// <summary>
    /// Newtonsoft.Json calls this overload when deserializing, because the class has two
    /// constructors.
    /// </summary>
    [Newtonsoft.Json.JsonConstructor]
    public AIEntityPropertiesData(string _nameTag, RoleType _useRole, bool _showRole)
    {
        nameTag = _nameTag;
        useRole = _useRole;
        showRole = _showRole;
    }

    public AIEntityPropertiesData(string _nameTag, short _useRole, bool _showRole) : this(_nameTag, (RoleType)_useRole, _showRole) { }

    /// <summary>
    /// Return player with default values
    /// </summary>
    public static AIEntityPropertiesData Default()
    {
        AIEntityPropertiesData result = new AIEntityPropertiesData(
            "AIEntity",
            RoleType.Innocent,
            true
        );

        return result;
    }

    /// <summary>
    /// Serialize the player
    /// </summary>
    public static object[] Encode(AIEntityPropertiesData _data)
    {
        object[] objArray = null;

        string nameTag = _data.nameTag;
        RoleType useRole = _data.useRole;
        bool showRole = _data.showRole;

        objArray = new object[] { nameTag, (short)useRole, showRole };

        return objArray;
    }

    public static AIEntityPropertiesData Decode(object[] _data)
    {
        if (_data.Length < 3)
        {
            return null;
        }

        // Slot 1 must be a boxed short, as Encode writes it. The short overload then casts it back
        // to RoleType.
        AIEntityPropertiesData playerData = new AIEntityPropertiesData((string)_data[0], (short)_data[1], (bool)_data[2]);

        return playerData;
    }

    public string ComputeRoleNameColor()
    {
        string result = "";

        if (showRole)
        {
            PlayerControlAIUtils.RoleNameAndColor(
                useRole,
                out string roleNameTag,
                out Color roleColorTag
            );


            // Wraps the role name in rich-text tags at 65% size, coloured with RRGGBBAA hex; for
            // example, opaque red gives color=#FF0000FF.
            result = $"<size=65%><color=#{ColorUtility.ToHtmlStringRGBA(roleColorTag)}>{roleNameTag}</color></size>";
        }

        return result;
    }

    /// <summary>
    /// Return rolename and color in tag
    /// </summary>
    public void ComputeRoleNameAndColor(out string roleNameTag, out Color roleColor)
    {
        // Out parameters must be assigned first, so with showRole false the caller gets an empty
        // name and new Color(), which is all zeros.
        roleNameTag = "";
        roleColor = new Color();

        if (showRole)
        {
            PlayerControlAIUtils.RoleNameAndColor(
                useRole,
                out string roleNameTag2,
                out Color roleColorTag2
            );

            roleNameTag = roleNameTag2;
            roleColor = roleColorTag2;
        }

        return;
    }
}
