/*
 * Strikes the match along the box by moving it in small steps over frames. It checks that the fire
 * animator's Light value goes from 0 to the chosen torch and that the match is then scaled to
 * nothing. The panel object is activated only after its colliders, cursor and torch are set, so it
 * starts up with them in place.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class FixMayanLightsTests
    {
        [Fact]
        public void StrikingTheMatchAlongTheBoxLightsTheChosenTorchAndPutsTheMatchAway()
        {
            var go = Frames.Inactive("mayan lights");
            go.AddComponent<AudioSource>();
            var panel = go.AddComponent<FixMayanLights>();
            var frame = Parts.Child(panel, "frame").AddComponent<RectTransform>();
            var match = Parts.Child(frame, "match").AddComponent<RectTransform>();
            var stick = Parts.Child(match, "stick");
            stick.AddComponent<EventTrigger>();
            Set(panel, "matchCollider", stick.AddComponent<BoxCollider2D>());
            var head = Parts.Child(match, "head");
            Set(panel, "matchBoxCollider", head.AddComponent<BoxCollider2D>());
            // Gravity is off so the match body moves only where the test places it.
            match.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
            stick.transform.localPosition = new Vector3(0f, 10f);
            var fire = Parts.Child(panel, "box").AddComponent<BoxCollider2D>();
            fire.size = new Vector2(40f, 4f);
            Set(panel, "fireCollider", fire);
            Set(panel, "gamepadCursor", Frames.Inactive("cursor").AddComponent<GamepadCursor>());
            Parts.Fill(panel);
            panel.targetTorch = 2;
            match.position = new Vector3(-10f, 0f);
            go.SetActive(true);
            var animator = (Animator)Get(panel, "fireAnimator");
            try
            {
                Frames.Wait(0.1f);
                Assert.Equal(0, animator.GetInteger("Light"));
                // Twelve steps of 1.5 carry the match from x = -10 to x = 8, across the middle of
                // the 40-wide box.
                for (int i = 0; i < 12; i++)
                {
                    match.position += new Vector3(1.5f, 0f);
                    EngineLoop.RunFrame();
                }
                Frames.Wait(0.1f);
                Assert.Equal(2, animator.GetInteger("Light"));
                Assert.Equal(Vector3.zero, match.localScale);
            }
            finally
            {
                Object.DestroyImmediate(go);
                // The cursor lives on its own object outside the panel, so it is destroyed
                // separately.
                Object.DestroyImmediate(((GamepadCursor)Get(panel, "gamepadCursor")).gameObject);
            }
        }
    }
}
