using Managers.GameManagers;

namespace Managers
{
    public partial class MainManager
    {
        /// <summary>The map being played, when it has features; null in menus.</summary>
        public IMapWithFeatures map => GameplayMapManager.Instance as IMapWithFeatures;
    }
}
