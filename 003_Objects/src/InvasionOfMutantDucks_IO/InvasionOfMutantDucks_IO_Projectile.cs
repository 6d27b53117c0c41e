using UnityEngine;

namespace InvasionOfMutantDucks_IO
{
    public partial class InvasionOfMutantDucks_IO_Projectile : MonoBehaviour
    {
        //CONST

        private const string ANIM_PARAM_PROJECTILE_TYPE     = "ProjectileType";
        /// <summary>
        /// Sound played through SoundManager on every Launch, including the relaunch after a
        /// destructible block is hit.
        /// </summary>
        private const string SOUND_PROJECTILE_SHOT          = "Shoot";

        //ATTRIBUTES

        [Header("General")]
        [SerializeField] private GameObject     root        = null;
        /// <summary>
        /// Half-width of the projectile used to offset the two parallel hit rays.
        /// </summary>
        [SerializeField] private float          radius      = 0.1f;
        [SerializeField] private LayerMask      hitLayer    = 0;

        [Header("Animation")]
        [SerializeField] private Animator       anim        = null;

        private InvasionOfMutantDucks_IO_Level  level       = null;

        private EProjectileType                 type        = 0;
        private int                             power       = 0;
        private float                           speed       = 0f;
        private Vector2                         direction   = Vector2.zero;

        private float                           launchTime      = 0f;
        private float                           activeDuration  = 0f;

        private bool                            isReady     = false;

        #region PUBLIC_API

        public void Launch(InvasionOfMutantDucks_IO_Level _level, EProjectileType _type, int _power, float _speed, Vector2 _direction, float _activeDuration)
        {
            level = _level;

            type = _type;
            power = _power;
            speed = _speed;
            direction = _direction;

            launchTime = Time.timeSinceLevelLoad;
            activeDuration = _activeDuration;

            transform.localPosition = Vector2.zero;
            // Atan2 with x and y swapped gives the angle from the up axis; subtracting 90 degrees
            // aligns the sprite. Direction (0,1) gives 0 - 90 = -90.
            root.transform.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg - 90);

            anim.gameObject.SetActive(true);
            anim.SetInteger(ANIM_PARAM_PROJECTILE_TYPE, (int)type);
            SoundManager.instance.PlaySoundEffect(SOUND_PROJECTILE_SHOT);

            // FixedRefresh does nothing until this flag is set.
            isReady = true;
        }

        public void Stop()
        {
            isReady = false;
            anim.gameObject.SetActive(false);
        }

        public void FixedRefresh()
        {
            if (isReady)
            {
                // Check desactivation.
                if (activeDuration >= 0 && Time.timeSinceLevelLoad - launchTime > activeDuration)
                {
                    Stop();
                }
                else
                {
                    Vector2 translate = direction * speed * Time.deltaTime;
                    // Hit checks are spread over the step: moving 0.5 units with an offset of 0.1
                    // runs the check five times, so thin colliders are not skipped. Each check
                    // starts from the same position, since the move happens afterwards, and reaches
                    // one offset further; the first hit ends the step's checks.
                    for (int i = 0; isReady && i < speed * Time.deltaTime / DA_SD.FIRE_HIT_CHECK_OFFSET; i++)
                        if (CheckHit(direction, DA_SD.FIRE_HIT_CHECK_OFFSET * (i + 1))) break;

                    transform.localPosition += (Vector3)translate;
                }
            }
        }

        #endregion

        #region SENSORS

        private bool CheckHit(Vector2 _direction, float _length)
        {
            // Declare variables.
            Vector2 origin = GetPosition();
            // Perpendicular to the travel direction; the two rays are shifted along it by radius
            // to cover the projectile's width.
            Vector2 normal = new Vector2(_direction.y, -_direction.x);
            float limit = _length; // Represents the number of iterations for raycast.

            // Use a for loop to break when there is no raycast hit => Therefore, it is a safter than while with Breakpoint() code.
            for (int i = 0; i <= limit; i++)
            {
                // We want to check potential hits diagonaly so we draw 2 lines that represents which direction we move to, by shifting slightly our raycast origin position + our normal vector.
                Vector2 offsetPos1 = new Vector2(origin.x + normal.x * radius, origin.y + normal.y * radius);
                Vector2 offsetPos2 = new Vector2(origin.x - normal.x * radius, origin.y - normal.y * radius);
                Draw.RectangleAt(new Vector2(Mathf.Min(offsetPos1.x, offsetPos2.x), Mathf.Min(offsetPos1.y, offsetPos2.y)), new Vector2(Mathf.Max(offsetPos1.x, offsetPos2.x), Mathf.Max(offsetPos1.y, offsetPos2.y)));

                RaycastHit2D hit1 = Physics2D.Raycast(offsetPos1, _direction, _length, hitLayer.value);
                RaycastHit2D hit2 = Physics2D.Raycast(offsetPos2, _direction, _length, hitLayer.value);
                Vector2 positionHit1 = hit1.point;
                Vector2 positionHit2 = hit2.point;

                Vector2 hitDir = Vector2.zero;

                RaycastHit2D hit = new RaycastHit2D();
                if (hit1.collider != null)
                {
                    // When both rays hit, the nearer point is kept.
                    if (hit2.collider != null)
                        hit = Vector2.Distance(positionHit1, offsetPos1) < Vector3.Distance(positionHit2, offsetPos2) ? hit1 : hit2;
                    else
                        hit = hit1;
                }
                else if (hit2.collider != null)
                    hit = hit2;

                // If no hit, break loop.
                if (hit.collider == null)
                    break;

                // Compares colliders, so when both rays touch the same collider the forward
                // direction is used.
                hitDir = hit.collider == hit1.collider ? _direction : -_direction;

                // If hit, check hit scenario.
                InvasionOfMutantDucks_IO_BlockerBase blocker = hit.collider.gameObject.GetComponent<InvasionOfMutantDucks_IO_BlockerBase>();
                InvasionOfMutantDucks_IO_AgentBase agent = hit.collider.gameObject.GetComponent<InvasionOfMutantDucks_IO_AgentBase>();

                if (blocker != null) // If I hit a block.
                {
                    switch (blocker.GetDestructable())
                    {
                        case EDestructability.NO:
                            Stop();
                            break;
                        case EDestructability.YES:
                            InvasionOfMutantDucks_IO_BlockerDestructible breakableBlocker = (InvasionOfMutantDucks_IO_BlockerDestructible)hit.collider.gameObject.GetComponent<InvasionOfMutantDucks_IO_BlockerBase>();
                            breakableBlocker.TakeHit(power, hit.point, EKillerType.PLAYER);

                            // Moves the projectile by the reflected direction, then relaunches
                            // with the original direction and stats, which restarts its lifetime.
                            Vector3 bouncePosition = transform.localPosition + (Vector3)(Vector2.Reflect(hitDir, hit.normal) * Vector2.Distance(hit.point, GetPosition()));
                            Launch(level, type, power, speed, direction, activeDuration); //Preserve momentum.
                            transform.localPosition = bouncePosition;
                            break;
                    }
                    // Any block ends the check for this step, whether it stopped or bounced the
                    // projectile.
                    return true;
                }
                else if (agent != null) // If I hit an agent.
                {
                    // Agents take damage credited to the player and the projectile is always
                    // consumed.
                    agent.TakeHit(power, EKillerType.PLAYER);
                    Stop();
                    return true;
                }
                else
                    break;
            }
            return false;
        }

        #endregion

        #region UTILS

        /// <summary>
        /// Flags when projectile is moving.
        /// </summary>
        public bool IsActive() => isReady;

        #endregion
    }
}
