/*
 * Tests StyleManager and StyleHandler together. The first test activates a manager whose StyleData
 * has a green secondary popup style, then a handler set to build on start. After a zero wait, the
 * handler's secondary graphic must be green. The second test gives the manager four handlers and
 * calls StyleAll directly. A Text target must take the red primary basic style on its graphic and
 * its extra handler graphic, while a Disabled target and a map graphic in a Map-category call are
 * left unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using static Tests.Frames;
using Category = StyleData.EStyleCategory;
using Target = EGraphicTarget;
using Type = StyleData.EStyleType;

namespace Tests.TopLevel
{
    public class StyleManagerTests
    {
        [Fact]
        public void AStyleHandlerBuiltOnStartColoursItsGraphicsWithTheManagersStyleOfTheirRank()
        {
            var data = ScriptableObject.CreateInstance<StyleData>();
            data.PopupGraphics_Secondary = new StyleData.Style { styleType = Type.Secondary, color = Color.green };
            var managerObject = Inactive("styles");
            Set(managerObject.AddComponent<StyleManager>(), "styleData", data);
            var image = new GameObject("popup").AddComponent<Image>();
            var handler = Inactive("handler").AddComponent<StyleHandler>();
            handler.styleCategory = Category.Popup;
            handler.buildOnStart = true;
            handler.graphicsToStyle = new List<StyleData.GraphicStyle> { new() { styleType = Type.Secondary, graphic = image } };
            try
            {
                // The manager is activated before the handler, which is the order the start-time
                // build is checked under.
                managerObject.SetActive(true);
                handler.gameObject.SetActive(true);
                // The wait lets the handler's start-time build run before the colour is read.
                Wait(0f);
                Assert.Equal(Color.green, image.color);
            }
            finally
            {
                Object.DestroyImmediate(managerObject);
                Object.DestroyImmediate(handler.gameObject);
                Object.DestroyImmediate(image.gameObject);
            }
        }

        [Fact]
        public void AGraphicGoesToTheHandlerOfItsTargetOncePerHandlerDisabledOnesAndMapGraphicsAreLeftAlone()
        {
            var data = ScriptableObject.CreateInstance<StyleData>();
            data.BasicGraphics_Primary = new StyleData.Style { styleType = Type.Primary, color = Color.red };
            var go = Inactive("styles");
            var manager = go.AddComponent<StyleManager>();
            Set(manager, "styleData", data);
            // The manager gets four StyleHandlers on its own object before StyleAll is called.
            Set(manager, "styleHandlers", new[] { go.AddComponent<StyleHandler>(), go.AddComponent<StyleHandler>(), go.AddComponent<StyleHandler>(), go.AddComponent<StyleHandler>() });
            Text Label() => new GameObject("label").AddComponent<Text>();
            var text = new StyleData.GraphicStyle { styleType = Type.Primary, Target = Target.Text, graphic = Label() };
            // Handlers holds a second graphic per style, and the test expects it to be coloured
            // together with the main graphic.
            text.Handlers.Add(Label());
            var disabled = new StyleData.GraphicStyle { styleType = Type.Primary, Target = Target.Disabled, graphic = Label() };
            disabled.Handlers.Add(Label());
            var onMap = new StyleData.GraphicStyle { styleType = Type.Primary, Target = Target.Image, IsMapGraphic = true, graphic = Label() };
            onMap.Handlers.Add(Label());
            go.SetActive(true);
            try
            {
                manager.StyleAll(new List<StyleData.GraphicStyle> { text, disabled }, Category.Basic);
                Assert.Equal(Color.red, text.graphic.color);
                Assert.Equal(Color.red, text.Handlers[0].color);
                // The Disabled target's graphic keeps its own colour rather than the red primary
                // style.
                Assert.NotEqual(Color.red, disabled.graphic.color);

                manager.StyleAll(new List<StyleData.GraphicStyle> { onMap }, Category.Map);
                Assert.NotEqual(Color.red, onMap.graphic.color);
                // No Map style is defined, so GetStyle for Map and Primary gives the default
                // value.
                Assert.Equal(default, manager.GetStyle(Category.Map, Type.Primary));
            }
            finally
            {
                Object.DestroyImmediate(go);
                foreach (var g in new[] { text, disabled, onMap }) { Object.DestroyImmediate(g.graphic.gameObject); Object.DestroyImmediate(g.Handlers[0].gameObject); }
            }
        }
    }
}
