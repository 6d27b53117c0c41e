/*
 * Checks that PathingObject shows exactly one of its skins and puts every skin on the "Characters"
 * sorting layer. It drifts toward its path point at movementSpeed while rotating. After fading out
 * at a fade point, it returns near its start showing a skin at full opacity. The nested path type
 * and the array holding it are built by reflection from the paths field's own type. All fields are
 * set on the inactive object, so they are in place when it activates.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class PathingObjectTests
    {
        [Fact]
        public void TheGarbageDriftsSpinningToItsPathPointAndFadedOutAtAFadePointItStartsOverWithANewSkin()
        {
            var go = Frames.Inactive("garbage");
            var pathing = go.AddComponent<PathingObject>();
            var skins = Enumerable.Range(0, 4).Select(i =>
            {
                var skin = new GameObject("skin" + i);
                skin.transform.SetParent(go.transform);
                skin.SetActive(false);
                return new PathingObject.GarbageObject { gameObject = skin, sprite = skin.AddComponent<SpriteRenderer>() };
            }).ToArray();
            var point = new GameObject("point").transform;
            point.position = new Vector3(10, 0);
            // Type(pathing, "paths") gives the field's array type, and GetElementType yields the
            // path type the array holds.
            var path = System.Activator.CreateInstance(Type(pathing, "paths").GetElementType());
            Set(path, "pathingPoints", new[] { point });
            var paths = System.Array.CreateInstance(path.GetType(), 1);
            paths.SetValue(path, 0);
            Set(pathing, "paths", paths);
            Set(pathing, "garbageObjects", skins);
            Set(pathing, "movementSpeed", 2f);
            go.SetActive(true);
            EngineLoop.RunFrame();

            // Single fails if no skin or more than one skin is active after the first frame.
            var current = skins.Single(s => s.gameObject.activeSelf);
            Assert.All(skins, s => Assert.Equal("Characters", s.sprite.sortingLayerName));
            float z = go.transform.eulerAngles.z;
            Frames.Wait(1f);
            // Moving from the origin toward x 10 at speed 2 for 1 s puts x near 2, while y stays 0
            // because the point lies on the x axis.
            Assert.InRange(go.transform.position.x, 1.5f, 2.5f);
            Assert.Equal(0f, go.transform.position.y);
            Assert.NotEqual(z, go.transform.eulerAngles.z);

            // Placing the object on the point with isFadeIn set is the state CheckIfAtFadePoint is
            // given for the fade to start.
            go.transform.position = point.position;
            pathing.isFadeIn = true;
            pathing.CheckIfAtFadePoint(new[] { point });
            EngineLoop.Run(3);
            // Faded out; picked again at the restart, it shows opaque.
            Assert.Equal(current.gameObject.activeSelf ? 1f : 0f, current.sprite.color.a);
            // Back at the start with a new skin (a random pick, maybe the faded one).
            for (int i = 0; i < 60 && !skins.Any(s => s.gameObject.activeSelf && s.sprite.color.a == 1f); i++) EngineLoop.RunFrame();
            Assert.Contains(skins, s => s.gameObject.activeSelf && s.sprite.color.a == 1f);
            // After the restart the object is back near the origin, within the first unit toward
            // the point.
            Assert.InRange(go.transform.position.x, 0f, 1f);
        }
    }
}
