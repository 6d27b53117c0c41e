using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class SacrificeBellHandlerTests
    {
        [Fact]
        public void WithTheBellOnTheMapARoundStartsWithABellAtOneOfItsSpotsAndClearingRemovesIt()
        {
            var prefab = Frames.Inactive("bell prefab").AddComponent<SacrificeBell>();
            prefab.gameObject.AddComponent<Animator>();
            var handler = new GameObject("bell handler").AddComponent<SacrificeBellHandler>();
            handler.prefab = prefab;
            handler.spawnPositions = new[] { new Vector3(1, 2), new Vector3(-4, 5) }.Select(p => { var spot = new GameObject("spot").transform; spot.position = p; return spot; }).ToArray();
            SacrificeBell[] Bells() => Object.FindObjectsByType<SacrificeBell>(FindObjectsInactive.Include, FindObjectsSortMode.None).Where(b => b != prefab).ToArray();

            handler.StartRound();
            Assert.Empty(Bells());

            handler.isSacriceBellActive = true;
            handler.StartRound();
            var bell = Assert.Single(Bells());
            Vector3 first = handler.spawnPositions[0].position, other = handler.spawnPositions[1].position;
            Assert.Contains((bell.transform.position, bell.Variation), new[] { (first, 3), (other, 2), (first, 2) });
            Assert.Equal(bell.Variation, bell.GetComponent<Animator>().GetInteger("variation"));

            handler.CreateBell(1);
            var second = Bells().Single(b => b != bell);
            Assert.Equal((handler.spawnPositions[1].position, 2), (second.transform.position, second.Variation));
            handler.ClearBell();
            EngineLoop.Run(1);
            Assert.Single(Bells());
        }
    }
}
