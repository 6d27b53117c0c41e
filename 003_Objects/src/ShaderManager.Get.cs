using UnityEngine;

public static partial class ShaderManager
{
    /// <summary>
    /// A new material of that name: a copy of the material at Resources/Materials/name, else one
    /// made on the shader of that name.
    /// </summary>
    public static Material GetMaterial(string name)
    {
        Material stored = Resources.Load<Material>("Materials/" + name);
        return stored != null ? new Material(stored) : new Material(Shader.Find(name));
    }
}
