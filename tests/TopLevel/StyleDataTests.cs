/*
 * Checks StyleData lookups. Per-map styles are found by map and then by style type within that
 * map. A missing type or None gives a default-coloured style, and an unknown map gives null.
 * Shared map styles are looked up by type the same way, and SetStyle applies the found colour to
 * every image given.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Style = StyleData.Style;
using Type = StyleData.EStyleType;

namespace Tests.TopLevel
{
    public class StyleDataTests
    {
        [Fact]
        public void AMapsStyleIsFoundByTypeAndAMissingMapTypeOrNoneGivesNothing()
        {
            var data = ScriptableObject.CreateInstance<StyleData>();
            data.MapStyles = new List<StyleData.MapStyle>
            {
                new StyleData.MapStyle { map = EMap.Mall, styles = new[] { new Style { styleType = Type.ChatText, color = Color.red } } },
            };
            data.MapSharedStyle = new List<Style> { new Style { styleType = Type.TaskName, color = Color.blue } };

            StyleData.MapStyle mall = data.GetMapStyle(EMap.Mall);
            // ChatText comes from the mall's own styles. TaskName, though it is in the shared
            // list, and None both give a default colour from the map's lookup.
            Assert.Equal(Color.red, mall.GetStyle(Type.ChatText).color);
            Assert.Equal(default(Color), mall.GetStyle(Type.TaskName).color);
            Assert.Equal(default(Color), mall.GetStyle(Type.None).color);
            // Carnival has no MapStyle entry, so the map lookup itself returns null.
            Assert.Null(data.GetMapStyle(EMap.Carnival));
            // ChatText exists only in the mall's styles, not in the shared list.
            Assert.Equal(default(Color), data.GetMapSharedStyle(Type.ChatText).color);

            var images = new[] { new GameObject("a").AddComponent<Image>(), new GameObject("b").AddComponent<Image>() };
            data.GetMapSharedStyle(Type.TaskName).SetStyle(images);
            Assert.All(images, i => Assert.Equal(Color.blue, i.color));
            foreach (var i in images) Object.DestroyImmediate(i.gameObject);
        }
    }
}
