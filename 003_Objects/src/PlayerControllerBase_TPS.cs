using System.Collections.Generic;
using UnityEngine;

/// <summary>The raw inputs a third-person controller reads.</summary>
public enum RawInputActions
{
    Look,
    Move
}

/// <summary>One raw input axis of a controller.</summary>
public class RawInputAxis
{
    public Vector2 Value { get; private set; }

    public void SetRawInput(Vector2 value) => Value = value;
}

/// <summary>A controller that looks around.</summary>
public interface IVisualController
{
    RawInputAxis Look { get; }
}

/// <summary>The third-person controller's raw inputs.</summary>
public class ThirdPersonInputController : IVisualController
{
    private readonly Dictionary<RawInputActions, RawInputAxis> axes = new Dictionary<RawInputActions, RawInputAxis>
    {
        { RawInputActions.Look, new RawInputAxis() },
        { RawInputActions.Move, new RawInputAxis() }
    };

    public RawInputAxis Look => axes[RawInputActions.Look];
    public RawInputAxis Move => axes[RawInputActions.Move];

    /// <summary>Sets the inputs back to rest.</summary>
    public void ResetInput(params RawInputActions[] actions)
    {
        foreach (var action in actions)
            axes[action].SetRawInput(Vector2.zero);
    }
}

/// <summary>The local third-person player: its controller and whether its chat is open.</summary>
public class PlayerControllerBase_TPS : MonoBehaviour
{
    public static PlayerControllerBase_TPS Instance { get; private set; }

    /// <summary>The UI coordinates the player (a panel has the input).</summary>
    public static bool UI_COODINATION;

    public readonly ThirdPersonInputController Controller = new ThirdPersonInputController();

    public bool IsChatOpen { get; private set; }

    private void Awake() => Instance = this;

    public void Closed_Chat() => IsChatOpen = false;
}

/// <summary>The third-person photon player's shared data.</summary>
public partial class PhotonPlayer_TPS
{
    public static class Data
    {
        public static class Value_UI
        {
            /// <summary>The chat shows its debugging UI.</summary>
            public static bool CHAT_DEBUG;
        }
    }
}
