// Stand-in for the Firebase Unity SDK's app: one default app whose options start empty (no
// google-services config is on this machine) and hold what the game sets.
using System;

namespace Firebase
{
    public sealed class AppOptions
    {
        public string AppId { get; set; }
        public string StorageBucket { get; set; }
        public Uri DatabaseUrl { get; set; }
    }

    public sealed class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
        public AppOptions Options { get; } = new AppOptions();
    }
}
