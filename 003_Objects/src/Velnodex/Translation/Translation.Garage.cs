namespace Velnodex.Translation
{
    public partial class Translation
    {
        /// <summary>
        /// The garage translation mode: translators work in the garage scene.
        /// </summary>
        public static class GarageTranslationMode
        {
            public const string GARAGE_SCENE_NAME = "Garage";
        }
    }
}
