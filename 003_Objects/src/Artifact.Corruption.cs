using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

/// <summary>
/// An artifact as the crow sees it: the crow corrupts the fixed (not moving) artifacts, and a
/// corrupted artifact can be left on display only.
/// </summary>
public partial class Artifact
{
    /// <summary>Whether a crow corrupted the artifact.</summary>
    public bool IsCorrupted { get; private set; }

    /// <summary>While set, the artifact is only shown and can't be picked up.</summary>
    public bool DisplayOnlyMode;

    /// <summary>Whether a crow can corrupt the artifact: the fixed ones only.</summary>
    public bool IsCrowArtifact => !IsDynamic;

    /// <summary>The entity (a crow) that corrupted the artifact; null while it is clean.</summary>
    public PlayableEntity CorruptedBy { get; private set; }

    /// <summary>The activator (a crow) corrupts the artifact on this client.</summary>
    public void LocalActivate(PlayableEntity activator)
    {
        IsCorrupted = true;
        CorruptedBy = activator;
    }
}

/// <summary>Picks the crow's artifacts out of a list.</summary>
public static class ArtifactExtensions
{
    public static List<Artifact> GetCrowArtifacts(this List<Artifact> artifacts) =>
        artifacts.Where(a => a != null && a.IsCrowArtifact).ToList();

    public static List<Artifact> GetUncorruptedCrowArtifacts(this List<Artifact> artifacts) =>
        artifacts.GetCrowArtifacts().Where(a => !a.IsCorrupted).ToList();

    /// <summary>The first crow artifact still to corrupt; null when there is none.</summary>
    public static Artifact GetCrowArtifact(this List<Artifact> artifacts) =>
        artifacts.GetUncorruptedCrowArtifacts().FirstOrDefault();

    /// <summary>The first corrupted crow artifact; null when there is none.</summary>
    public static Artifact GetAnyCorruptedCrowArtifact(this List<Artifact> artifacts) =>
        artifacts.GetCrowArtifacts().FirstOrDefault(a => a.IsCorrupted);
}
