using UnityEngine;

namespace InvasionOfMutantDucks_IO
{
    /// <summary>A block projectiles hit: it stops them, or breaks and lets them bounce on.</summary>
    public class InvasionOfMutantDucks_IO_BlockerBase : MonoBehaviour
    {
        [SerializeField] protected EDestructability destructable = EDestructability.NO;

        public EDestructability GetDestructable() => destructable;
    }

    /// <summary>A block with life that projectiles wear down; at none it is gone.</summary>
    public class InvasionOfMutantDucks_IO_BlockerDestructible : InvasionOfMutantDucks_IO_BlockerBase
    {
        [SerializeField] private int life = 1;

        public int Life => life;

        public void TakeHit(int _power, Vector2 _point, EKillerType _killer)
        {
            life = Mathf.Max(0, life - _power);
            if (life == 0)
                gameObject.SetActive(false);
        }
    }

    /// <summary>An obstacle tile of the playfield with life; the player's shots wear it down.</summary>
    public class InvasionOfMutantDucks_IO_TileObstacle : MonoBehaviour
    {
        [SerializeField] private int life = 1;

        public int Life => life;

        public void Hit(InvasionOfMutantDucks_IO_AgentBase _source, Vector3 _direction, int _damage)
        {
            life = Mathf.Max(0, life - _damage);
            if (life == 0)
                gameObject.SetActive(false);
        }
    }
}
