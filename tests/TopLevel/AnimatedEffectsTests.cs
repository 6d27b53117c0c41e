/*
 * Checks AnimatedEffects pooling. Each effect type has a queue of prebuilt Effects, and Play takes
 * the next one in turn and moves its root near the requested point. After stopEffectTime the roots
 * go back to BoardManager.outOfBoardPosition. Make sets an Effect's root and Animator through
 * private fields, and At reads where that root stands.
 */
using UnityEngine;
using Xunit;
using static Tests.Fields;
using static Tests.Frames;
using Effect = AnimatedEffects.EffectQueue.Effect;

namespace Tests.TopLevel
{
    public class AnimatedEffectsTests
    {
        static Effect Make(string name)
        {
            var effect = new Effect();
            var root = new GameObject(name);
            Set(effect, "root", root);
            Set(effect, "anim", root.AddComponent<Animator>());
            return effect;
        }

        static Vector3 At(Effect effect) => ((GameObject)Get(effect, "root")).transform.position;

        [Fact]
        public void EffectsOfATypeAreReusedInTurnAndParkedOnceTheirTimeHasPassed()
        {
            var holder = new GameObject("effects");
            // The holder starts inactive so the pool and stop time are set before activation parks
            // every effect off the board.
            holder.SetActive(false);
            var effects = holder.AddComponent<AnimatedEffects>();
            Effect first = Make("slash1"), second = Make("slash2");
            var pool = new Utilities.SerializableDictionary<EAnimatedEffect, AnimatedEffects.EffectQueue>
            {
                [EAnimatedEffect.Attack_Slash] = new AnimatedEffects.EffectQueue { effects = new[] { first, second } },
            };
            Set(effects, "poolEffects", pool);
            Set(effects, "stopEffectTime", 1f);
            try
            {
                holder.SetActive(true);
                Assert.Equal(BoardManager.outOfBoardPosition, At(first));

                effects.Play(EAnimatedEffect.Attack_Slash, new Vector3(1f, 1f, 0f));
                effects.Play(EAnimatedEffect.Attack_Slash, new Vector3(2f, 0f, 0f));
                // Three plays on a two-effect queue: the first effect takes the first and third,
                // the second takes the middle one, each standing 0.2 higher in y than requested.
                effects.Play(EAnimatedEffect.Attack_Slash, new Vector3(3f, 0f, 0f));
                Assert.Equal(new Vector3(3f, 0.2f, 0f), At(first));
                Assert.Equal(new Vector3(2f, 0.2f, 0f), At(second));

                // At 0.9 s, still under the one-second stopEffectTime, the reused first effect
                // stands where the third play put it.
                Wait(0.9f);
                Assert.Equal(new Vector3(3f, 0.2f, 0f), At(first));
                Wait(0.2f);
                Assert.Equal(BoardManager.outOfBoardPosition, At(first));
                Assert.Equal(BoardManager.outOfBoardPosition, At(second));
            }
            finally
            {
                Object.DestroyImmediate(holder);
            }
        }
    }
}
