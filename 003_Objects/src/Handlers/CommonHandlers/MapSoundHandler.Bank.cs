namespace Handlers.CommonHandlers
{
    public partial class MapSoundHandler
    {
        /// <summary>The map's sound bank.</summary>
        public MapSoundBank Sounds => sounds;
    }
}
