using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.SceneManagement;

namespace Utilities
{
    public static partial class Utilities
    {
        /// <summary>The JSON indented for reading.</summary>
        public static string FormatJson(JToken json) => json?.ToString(Formatting.Indented) ?? string.Empty;

        /// <summary>A stage id without its world part: "1-12-3" gives "12-3"; an id without one is given back as is.</summary>
        public static string ExtractMedianFromStageId(string stageId)
        {
            if (string.IsNullOrEmpty(stageId))
                return string.Empty;

            int dash = stageId.IndexOf('-');
            return dash < 0 ? stageId : stageId.Substring(dash + 1);
        }

        /// <summary>Loads the scene in the background, without the splash scene in between.</summary>
        public static void LoadSceneAsynchronouslyMinusNEWSPLASH(string sceneName) => SceneManager.LoadSceneAsync(sceneName);
    }
}
