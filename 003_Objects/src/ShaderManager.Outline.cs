using UnityEngine;

public static partial class ShaderManager
{
    /// <summary>The plain lit shader a seated player's meshes draw with.</summary>
    public static Shader standardShader => Shader.Find("Standard");

    /// <summary>The outlined (fringe) shader a player's meshes draw with on foot.</summary>
    public static Shader fringeShader => Shader.Find("Custom/Fringe");
}
