using UnityEngine;

/// <summary>
/// Fixed references of the game: its layers by use, and the scene's managers.
/// </summary>
public static class ManagementRef
{
    /// <summary>The layers the game's objects play on.</summary>
    public class GameLayerIds
    {
        /// <summary>
        /// The layer of a camouflaged player (Tastes Like Chicken). It is -1 when the project has
        /// no layer of that name.
        /// </summary>
        public int TLCCamo => LayerMask.NameToLayer("TLCCamo");

        /// <summary>The players' layer.</summary>
        public int Unit => LayerMask.NameToLayer("Unit");
    }

    /// <summary>The layers by group.</summary>
    public class LayerIds
    {
        public readonly GameLayerIds GameLayers = new GameLayerIds();
    }

    /// <summary>The references as one object, for code that is handed them.</summary>
    public class References
    {
        public LayerIds Layers => ManagementRef.Layers;
    }

    /// <summary>Finds the scene's managers.</summary>
    public static class ManagementServices
    {
        /// <summary>The scene's manager of the type, or null when there is none.</summary>
        public static T GetManager<T>() where T : Object => Object.FindObjectOfType<T>();
    }

    public static readonly LayerIds Layers = new LayerIds();

    public static readonly References Refs = new References();
}
