using UnityEngine;

/// <summary>The entity's AI side: who it is after, and its contacts with them.</summary>
public partial class AIEntityData
{
    public class AIData
    {
        /// <summary>The key of the entity the AI is after.</summary>
        public string targetId;
    }

    public AIData AI = new AIData();

    public int ContactCount { get; private set; }

    public float LastContactTime { get; private set; }

    /// <summary>The entity met its target.</summary>
    public void Contact()
    {
        ContactCount++;
        LastContactTime = Time.time;
    }
}
