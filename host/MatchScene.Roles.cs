using Handlers.GameHandlers.SpecialBehaviour;
using Managers;
using Managers.GameManagers;
using Objects.UI;
using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// What the roles' abilities read in the match's scene: the gameplay manager (the esper's sight line, the stalker's
    /// spotlight), the theme (the cooldown buttons' colours), the audio clips' handler (the panels' sounds), and the modes' own parts: Fowl Play's notes panel (FPGoose's
    /// notes button opens it), Corruption's artifacts, the sandbox's tools (MatchScene.SandboxTools.cs).
    /// </summary>
    public static partial class MatchScene
    {
        static void BuildRoleParts(GameObject game)
        {
            game.AddComponent<GameplayManager>();
            game.AddComponent<Theme>();
            game.AddComponent<Handlers.AudioClipHandler>();
        }

        static void BuildModeParts(GameModeManager manager, GameObject canvas)
        {
            if (manager is FowlPlayManager fowl)
                fowl.notesHandler = Parts(Child<FowlPlayNotesHandler>(canvas, "Fowl Play Notes"));
            if (manager is SandboxManager sandbox)
                BuildSandboxTools(sandbox, canvas);
            if (manager is CorruptionManager)
                BuildArtifacts(Object.FindObjectOfType<MapRoom>(true).gameObject);
        }

        /// <summary>
        /// The Corruption game's artifacts in the map's room, hidden until the game's server creates them (its events):
        /// the fixed ones at their places, then the dynamic ones, each with its position index in that order, its trigger
        /// and its picture.
        /// </summary>
        static void BuildArtifacts(GameObject room)
        {
            int count = StartSettings.ArtifactPlaces.Length + StartSettings.DynamicArtifacts;
            for (int i = 0; i < count; i++)
            {
                Artifact artifact = Child<Artifact>(room, "Artifact " + i);
                bool dynamic = i >= StartSettings.ArtifactPlaces.Length;
                if (!dynamic) artifact.transform.position = StartSettings.ArtifactPlaces[i];
                CircleCollider2D trigger = artifact.gameObject.AddComponent<CircleCollider2D>();
                trigger.isTrigger = true;
                trigger.enabled = false;
                Set(artifact, "artifactCollider", trigger);
                GameObject picture = Child<SpriteRenderer>(artifact.gameObject, "Picture").gameObject;
                picture.SetActive(false);
                Set(artifact, "artifactVisualObject", picture);
                artifact.SetPositionIndex(i);
                Set(artifact, "isDynamic", dynamic);
                Set(artifact, "pickupPitchAccordingToCorruptionCurve", AnimationCurve.Linear(0f, 1f, 1f, 1f));
                Parts(artifact);
            }
        }
    }
}
