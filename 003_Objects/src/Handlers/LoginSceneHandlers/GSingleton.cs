namespace Handlers.LoginSceneHandlers
{
    /// <summary>Runs the login scene's loading coroutines, so they can all be stopped at once.</summary>
    public class GSingleton : Singleton<GSingleton>
    {
        public void StopLoadingCoroutines() => StopAllCoroutines();
    }
}
