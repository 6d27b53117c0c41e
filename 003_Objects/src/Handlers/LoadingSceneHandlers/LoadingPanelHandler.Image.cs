using System;
using System.Collections;
using UnityEngine;

namespace Handlers.LoadingSceneHandlers
{
    public partial class LoadingPanelHandler
    {
        /// <summary>
        /// Loads the background's sprite from its resource path and hands it on; a path with no
        /// sprite hides the background.
        /// </summary>
        private IEnumerator LoadImage(AssetPool.SubjectAsset asset, Action<Sprite> loaded)
        {
            yield return null;
            asset.loaded = Resources.Load<Sprite>(asset.path);
            if (asset.loaded == null)
            {
                background.gameObject.SetActive(false);
                yield break;
            }
            loaded(asset.loaded);
        }
    }
}
