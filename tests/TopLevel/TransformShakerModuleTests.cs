/*
 * Checks TransformShakerModule, which shakes an object around its rest position and returns it
 * there. The helper builds a shaker with constant move curves, a zero vertical range and a shake
 * scale of 2, so every shake is sideways only. It then calls CallOnAwake so the shaker is set up
 * before the first Shake. The tests check three things: the offset while shaking, the exact return
 * to rest at the end, the immediate snap back on StopShake, and that a later shake returns to
 * wherever the object was moved afterwards.
 */
using UnityEngine;
using Xunit;
using static Tests.Frames;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class TransformShakerModuleTests
    {
        private static TransformShakerModule Shaker(out GameObject go)
        {
            go = new GameObject("shaken");
            // (5, 1, 0) is the rest position the first test expects the object to come back to
            // exactly.
            go.transform.localPosition = new Vector3(5f, 1f, 0f);
            var shake = ScriptableObject.CreateInstance<TransformShakerModuleParameter>();
            shake.duration = 0.5f;
            // Constant curves at 1 make the shake's strength the same throughout its duration.
            shake.horizontalMove = shake.verticalMove = AnimationCurve.Constant(0f, 1f, 1f);
            // Sideways only, by 0.875..1 of the range.
            shake.horizontalRange = new MinMaxRange(0.5f, 1f);
            // A 0–0 vertical range keeps y at its rest value of 1 throughout.
            shake.verticalRange = new MinMaxRange(0f, 0f);
            var shaker = go.AddComponent<TransformShakerModule>();
            Set(shaker, "defaultShake", shake);
            Set(shaker, "shakeScale", 2f);
            Set(shaker, "smoothEndLerp", 0.5f);
            shaker.CallOnAwake();
            return shaker;
        }

        [Fact]
        public void AShakeMovesTheObjectOffItsRestEasesBackAndEndsAtRestAndStoppingSnapsBack()
        {
            var shaker = Shaker(out var go);
            try
            {
                shaker.Shake(1f);
                Wait(0.3f);
                // With a horizontal range up to 1 and a scale of 2, x moves at most 2 past 5, to
                // 7; the 6.7 lower bound leaves room for the range and the ease.
                Assert.InRange(go.transform.localPosition.x, 6.7f, 7.01f);
                Assert.Equal(1f, go.transform.localPosition.y);

                // 1.8 s is well past the 0.5 s duration and the smoothed ending, so the object
                // sits exactly at rest.
                Wait(1.5f);
                Assert.Equal(new Vector3(5f, 1f, 0f), go.transform.localPosition);

                shaker.Shake(1f);
                Wait(0.2f);
                Assert.NotEqual(5f, go.transform.localPosition.x);
                shaker.StopShake();
                // Checked with no frame in between, so StopShake restores the rest position
                // immediately.
                Assert.Equal(new Vector3(5f, 1f, 0f), go.transform.localPosition);
            }
            finally
            {
                Object.DestroyImmediate(go);
            }
        }

        [Fact]
        public void AfterAStoppedShakeTheObjectMovesAndTheNextShakeEndsAtItsNewRest()
        {
            var shaker = Shaker(out var go);
            try
            {
                shaker.Shake(1f);
                Wait(0.2f);
                shaker.StopShake();
                // Moving the object after a stop makes (-3, 2, 0) the rest the next shake must end
                // at, so the rest is taken at each Shake, not once at Awake.
                go.transform.localPosition = new Vector3(-3f, 2f, 0f);

                shaker.Shake(1f);
                Wait(2f);
                Assert.Equal(new Vector3(-3f, 2f, 0f), go.transform.localPosition);
            }
            finally
            {
                Object.DestroyImmediate(go);
            }
        }
    }
}
