using System;
using System.Collections.Generic;
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class OrganizePotions_IOTests
    {
        [Fact]
        public void APickedPotionPoursIntoAFlaskUnderTheArrowAndEightWrongPoursStartANewMix()
        {
            using var kit = new PanelKit();
            kit.Keep(Parts.TaskInput().gameObject);
            var panel = kit.Panel<OrganizePotions_IO>(out var go);
            var helper = Parts.Lists(kit.Add<GamepadTaskHelper>("helper", go.transform));
            Set(helper, "gamepadHelpers", Enumerable.Range(0, 8).Select(i => kit.Add<GamepadHelper>("slot" + i, go.transform)).ToList());
            Set(panel, "gamepadTaskHelper", helper);
            Potion[] Potions(string name) => Enumerable.Range(0, 4).Select(i =>
            {
                var potion = kit.Add<Potion>(name + i, go.transform);
                potion.liquidImages = new[] { kit.Image(name + i + "liquid", potion.transform) };
                potion.liquidImages[0].rectTransform.anchoredPosition = new Vector2(100f * i, 0f);
                return potion;
            }).ToArray();
            Set(panel, "sourcePotions", Potions("source"));
            Set(panel, "referencePotions", Potions("reference"));
            var flasks = Potions("flask");
            Set(panel, "fillPotions", flasks);
            Set(panel, "sourcePotionColor", new[] { Color.red, Color.blue, Color.yellow, Color.green });
            var arrow = kit.Rect("arrow", go.transform);
            Set(panel, "arrowIndicator", arrow);
            var arrowAnimator = arrow.gameObject.AddComponent<Animator>();
            Set(panel, "arrowAnimator", arrowAnimator);
            Set(panel, "arrowOffset", new Vector2(0f, 50f));
            Set(panel, "soundSource", go.GetComponent<AudioSource>());
            Set(panel, "sfxList", new[] { new AudioClip() });
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var select = (Action<int, GamepadHelper>)Get(helper, "onSelected");
            kit.NoErrors();

            Assert.False(arrow.gameObject.activeSelf);
            select(1, null);
            panel.AddPotion(2);
            Assert.True(arrow.gameObject.activeSelf);
            Assert.Equal(new Vector2(200f, 50f), arrow.anchoredPosition);
            Assert.True(arrowAnimator.GetCurrentAnimatorStateInfo(0).IsName("Destination_Home to 2"));
            Assert.Equal(1, (int)Get(panel, "colorFilled"));

            for (int i = 0; i < 7; i++) panel.AddPotion(i % 4);
            Assert.Equal(0, (int)Get(panel, "colorFilled"));
            Assert.False(arrow.gameObject.activeSelf);
            kit.NoErrors();
        }
    }
}
