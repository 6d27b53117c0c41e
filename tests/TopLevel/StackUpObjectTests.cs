/*
 * Checks that StackUpObject plays a landing sound only above a speed threshold. Drop builds a
 * static block with a gravity-free block two units above it, pushes the upper one down at a set
 * speed, waits a second and reports whether its AudioSource is playing. With the threshold field
 * set to 4, a drop at 5 must sound and one at 1.5 must not.
 */
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class StackUpObjectTests
    {
        // A block dropped at the given speed onto a resting one, far from what other tests leave about the origin.
        static bool Drop(float x, float speed)
        {
            var below = new GameObject("below");
            below.transform.position = new Vector3(x, -300f, 0f);
            below.AddComponent<BoxCollider2D>();
            below.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            var block = Frames.Inactive("block");
            block.transform.position = new Vector3(x, -298f, 0f);
            block.AddComponent<BoxCollider2D>();
            var body = block.AddComponent<Rigidbody2D>();
            // Gravity is off so the landing speed is exactly the velocity set after activation,
            // not one gained while falling.
            body.gravityScale = 0f;
            var audio = block.AddComponent<AudioSource>();
            var stack = block.AddComponent<StackUpObject>();
            Set(stack, "audioSource", audio);
            // The clip has many samples so a sound started on impact is still playing when checked
            // a second later.
            Set(stack, "sfxList", new[] { new AudioClip { name = "thud", samples = 441000 } });
            Set(stack, "minSqrtVelocityToPlaySound", 4f);
            block.SetActive(true);
            body.velocity = new Vector2(0f, -speed);
            Frames.Wait(1f);
            bool played = audio.isPlaying;
            Object.DestroyImmediate(block);
            Object.DestroyImmediate(below);
            return played;
        }

        [Fact]
        public void ABlockLandingFasterThanTheThresholdPlaysASoundAndASlowerOneDoesNot()
        {
            Assert.True(Drop(300f, 5f));
            // A different x keeps the second drop apart from where the first one happened.
            Assert.False(Drop(310f, 1.5f));
        }
    }
}
