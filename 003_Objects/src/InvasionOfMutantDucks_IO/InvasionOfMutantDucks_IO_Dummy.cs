using UnityEngine;

namespace InvasionOfMutantDucks_IO
{
    /// <summary>
    /// A level's controller slot: the player plugs on it, it joins as player 1 or 2 and teleports
    /// the player to the level's start.
    /// </summary>
    public class InvasionOfMutantDucks_IO_Dummy : MonoBehaviour
    {
        private InvasionOfMutantDucks_IO_AgentPlayer player;

        /// <summary>0 for player 1, 1 for player 2.</summary>
        public int Index { get; private set; }

        public void Plug(InvasionOfMutantDucks_IO_AgentPlayer _player) => player = _player;

        public void JoinP1() => Index = 0;

        public void JoinP2() => Index = 1;

        public void Teleport(Vector2 _position)
        {
            if (player == null) return;
            player.transform.localPosition = _position;
            if (player.TryGetComponent(out Rigidbody2D _rigidbody))
                _rigidbody.position = player.transform.position;
        }
    }
}
