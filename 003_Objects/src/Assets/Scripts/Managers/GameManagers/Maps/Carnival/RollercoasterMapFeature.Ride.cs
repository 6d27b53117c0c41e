using System.Collections;
using System.Collections.Generic;
using Managers.GameManagers;
using UnityEngine;

namespace Assets.Scripts.Managers.GameManagers.Maps.Carnival
{
    /// <summary>
    /// The ride as the carnival's events and features drive it: the state it is in, the nodes its
    /// cart runs along, its speed, the lever waves, and the riders in their seats.
    /// </summary>
    public partial class RollercoasterMapFeature
    {
        /// <summary>The nodes the cart runs along, in order.</summary>
        public Transform[] cartTransforms = new Transform[0];

        /// <summary>How far the ride stands from the node it is at.</summary>
        public Vector3 currentOffset;

        /// <summary>The lever that starts the ride.</summary>
        public GameObject sourcesLever;

        /// <summary>The lever waves: the feature each wave waits for (Any once its lever was pulled).</summary>
        public EMapFeature[] wavesI = new EMapFeature[0];

        /// <summary>The riders seated, and the riders waiting for a seat.</summary>
        public MonsterData[] monsters = new MonsterData[0];
        public readonly List<MonsterData> pendingMonsterGreps = new List<MonsterData>();

        /// <summary>The node the cart stands at, and the node it goes to (or last went to).</summary>
        public int currentCartIndex;
        public int cartIndex;

        /// <summary>The ride's speed: 0 for its default speed, and 1 to 4 for each speed up.</summary>
        public int speedIndex;

        private Coroutine nodeMove;

        /// <summary>The state the ride is in.</summary>
        public ERollercoasterState state
        {
            get => GetState<ERollercoasterState>();
            set => SetState(value);
        }

        /// <summary>The node the cart is at.</summary>
        public Transform PathTransform { get; set; }

        /// <summary>The speed the speed index stands for.</summary>
        private float SpeedOfIndex => Mathf.Max(ROLLERCOASTER_DEFAULT_SPEED, speedIndex);

        /// <summary>The cart leaves its platform: it starts moving toward the other side and its sound comes in.</summary>
        public void TakeOff()
        {
            TriggerMove(isNorth);
            SetSpeed(SpeedOfIndex);
            FadeInAudio(waitSecondsForRide);
        }

        /// <summary>The ride runs, at the speed of its speed index, from the side it is at.</summary>
        public void StartMotion() => SyncRollercoaster(isNorth, SpeedOfIndex);

        /// <summary>
        /// Moves the ride from where it is to the node of cartIndex over the seconds given; there
        /// the cart stands at that node.
        /// </summary>
        public void MoveBetweenNodes(float durationSeconds)
        {
            if (cartIndex < 0 || cartIndex >= cartTransforms.Length)
                return;
            if (nodeMove != null)
                StopCoroutine(nodeMove);
            nodeMove = StartCoroutine(MoveToNode(cartTransforms[cartIndex], cartIndex, durationSeconds));
        }

        private IEnumerator MoveToNode(Transform node, int index, float durationSeconds)
        {
            Vector3 from = transform.position;
            for (float time = 0f; time < durationSeconds; time += Time.deltaTime)
            {
                transform.position = Vector3.Lerp(from, node.position + currentOffset, time / durationSeconds);
                yield return null;
            }
            transform.position = node.position + currentOffset;
            PathTransform = node;
            currentCartIndex = index;
            nodeMove = null;
        }

        /// <summary>The ride heads to the north platform at the speed, its loop sounding.</summary>
        public void SetNorthSound(float speed) => SyncRollercoaster(true, speed);

        /// <summary>The ride heads the other way (to the south platform) at the speed, its loop sounding.</summary>
        public void ReverseSetNorthSound(float speed) => SyncRollercoaster(false, speed);

        /// <summary>Stops the ride: the feature is turned off.</summary>
        public void Disable() => SetFeature(false);

        /// <summary>Moves the ride to the north platform (true) or the south one, at its default speed.</summary>
        public void MoveRollercoaster(bool toNorth) => SyncRollercoaster(toNorth, ROLLERCOASTER_DEFAULT_SPEED);
    }
}
