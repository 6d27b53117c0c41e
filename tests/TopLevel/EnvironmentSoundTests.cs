/*
 * Checks that the singleton EnvironmentSound, once playing, sets its source's volume from the
 * player's distance to the generation point and its stereo pan from the side the player is on. It
 * also checks that the volume reads zero right after a game start, with the player far away.
 */
using Managers.GameManagers;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class EnvironmentSoundTests
    {
        [Fact]
        public void APlayingAmbientSoundFadesWithThePlayersDistanceAndPansTowardItsSide()
        {
            var game = new GameObject("game").AddComponent<GameManager>();
            GameObject go = Frames.Inactive("ambience");
            var sound = Parts.Fill(go.AddComponent<EnvironmentSound>());
            var source = (AudioSource)Get(sound, "audioSource");
            source.playOnAwake = true;
            source.loop = true;
            source.clip = new AudioClip { samples = 44100 };
            var origin = (Transform)Get(sound, "soundGenerationPosition");
            origin.position = new Vector3(10.2f, 0f, 0f);
            go.SetActive(true);
            var player = PlayerStatus.Instance;
            try
            {
                Assert.Same(sound, EnvironmentSound.Instance);
                sound.playEnvironmentSound();
                // Directly above the source at 12.6 units away, the expected volume is 0.15 and
                // the pan is centred.
                player.transform.position = new Vector3(10.2f, 12.6f, 0f);
                EngineLoop.Run(2);
                Assert.Equal(0.15f, source.volume, 3);
                Assert.Equal(0f, source.panStereo);

                player.transform.position = new Vector3(30f, 0f, 0f);
                EngineLoop.Run(2);
                // At x 30 the player is 19.8 to the right of the source at x 10.2. The expected
                // volume is 0.3 × (1 − 19.6 / 24.8), about 0.063, and the pan is fully left at -1.
                Assert.Equal(0.3f * (1f - 19.6f / 24.8f), source.volume, 3);
                Assert.Equal(-1f, source.panStereo);
                player.transform.position = new Vector3(100f, 0f, 0f);
                game.OnGameStartEvent();
                Assert.Equal(0f, source.volume);
            }
            finally
            {
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(player.gameObject);
                Object.DestroyImmediate(game.gameObject);
            }
        }
    }
}
