using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.Menus.Gacha
{
    /// <summary>
    /// Loads the gacha cards' item pictures from their web address into the cards' images, and holds the
    /// material of an item whose picture is missing.
    /// </summary>
    public class GachaLoadingController : Singleton<GachaLoadingController>
    {
        /// <summary>The material of an item shown without its picture.</summary>
        public Material DefaultInActiveMaterial;

        /// <summary>Fetches the picture at the address into the image, scaled by scale; the image keeps its picture if the fetch fails.</summary>
        public void LoadSpriteFromFirebase(Image image, string url, float scale)
        {
            StartCoroutine(LoadSprite(image, url, scale));
        }

        private IEnumerator LoadSprite(Image image, string url, float scale)
        {
            using (UnityWebRequest request = UnityWebRequestTexture.GetTexture(url))
            {
                yield return request.SendWebRequest();
                if (request.result != UnityWebRequest.Result.Success || image == null)
                    yield break;
                Texture2D texture = DownloadHandlerTexture.GetContent(request);
                image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                image.preserveAspect = true;
                image.transform.localScale = Vector3.one * scale;
            }
        }
    }
}
