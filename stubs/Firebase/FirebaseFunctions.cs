// Stand-in for Firebase Cloud Functions: calls run on the game backend stand-in, for the caller: the user signed in
// to the Auth stand-in, else the device's player (the id the device's sign-in gives the backend); a function it
// doesn't have fails as the service does for a function that isn't there.
using System;
using System.Threading.Tasks;
using Firebase.Auth;

namespace Firebase.Functions
{
    public enum FunctionsErrorCode
    {
        NotFound = 5
    }

    public sealed class FunctionsException : Exception
    {
        public FunctionsErrorCode ErrorCode { get; }
        public FunctionsException(FunctionsErrorCode code, string message) : base(message) => ErrorCode = code;
    }

    public sealed class HttpsCallableResult
    {
        public object Data { get; }
        internal HttpsCallableResult(object data) => Data = data;
    }

    public sealed class HttpsCallableReference
    {
        private readonly string name;
        internal HttpsCallableReference(string name) => this.name = name;

        public Task<HttpsCallableResult> CallAsync(object data)
        {
            string caller = FirebaseAuth.DefaultInstance.CurrentUser?.UserId ?? UnityEngine.SystemInfo.deviceUniqueIdentifier;
            if (!GameBackend.TryCall(name, caller, data, out object result))
                return Task.FromException<HttpsCallableResult>(new FunctionsException(FunctionsErrorCode.NotFound, $"Function {name} not found."));
            if (name == "DeleteAccount" && caller != null) FirebaseAuth.DefaultInstance.Delete(caller);
            return Task.FromResult(new HttpsCallableResult(result));
        }
    }

    public sealed class FirebaseFunctions
    {
        public static FirebaseFunctions DefaultInstance { get; } = new FirebaseFunctions();
        public HttpsCallableReference GetHttpsCallable(string name) => new HttpsCallableReference(name);
    }
}
