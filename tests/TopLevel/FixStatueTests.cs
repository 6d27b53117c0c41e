using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class FixStatueTests
    {
        [Fact]
        public void OpeningThePanelLoosensOneOfTheFirstFivePartsAndFadesTheCircleOut()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<FixStatue>(out var go);
            var parts = Enumerable.Range(0, 6).Select(i => kit.Image("part " + i, go.transform)).ToArray();
            foreach (var part in parts)
            {
                part.gameObject.AddComponent<Pin>();
                part.color = Color.gray;
            }
            var circle = kit.Image("circle", go.transform);
            Set(panel, "parts", parts);
            Set(panel, "circleImage", circle);
            var round = kit.TaskFor(go);

            round.ToggleInteract();
            Frames.Wait(0.1f);
            var loose = parts.Where(p => p.GetComponent<Pin>() == null).ToArray();
            Assert.Single(loose);
            Assert.Contains(loose[0], parts.Take(5));
            Assert.All(parts, p => Assert.True(p.color == Color.white && !p.raycastTarget));
            Assert.Equal(0f, circle.rectTransform.localScale.y);
            Assert.Equal(1f, circle.color.a);
            Frames.Wait(1.6f);
            Assert.Equal(0f, circle.color.a);
            kit.NoErrors();
        }
    }
}
