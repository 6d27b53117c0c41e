namespace UnityEngine.SignInWithApple
{
    /// <summary>
    /// The signed-in Apple user that SignInWithApple holds and its Login answers with.
    /// </summary>
    public class AppleUserInfo
    {
    }
}
