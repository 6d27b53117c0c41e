using System;
using System.Collections.Generic;

namespace Handlers.GameHandlers
{
    /// <summary>The scene's managers by type; one of each type, made the first time it is asked for.</summary>
    public class SceneManagerRegistry
    {
        private readonly Dictionary<Type, object> managers = new Dictionary<Type, object>();

        public T GetManager<T>() where T : class, new()
        {
            if (!managers.TryGetValue(typeof(T), out var manager))
                managers[typeof(T)] = manager = new T();
            return (T)manager;
        }
    }

    public partial class GameHandler
    {
        private readonly SceneManagerRegistry sceneManagers = new SceneManagerRegistry();

        /// <summary>The scene's managers.</summary>
        public SceneManagerRegistry SceneManager => sceneManagers;

        /// <summary>The game's texts in the current language.</summary>
        public LanguageManager LanguageManager => LanguageManager.Instance;
    }
}
