using System;
using System.Threading.Tasks;
using Firebase.Auth;
using Objects;

/// <summary>
/// Signs users up and in with their email through Firebase Auth, and keeps the signed-in user's
/// profile. A failed call throws a RequestError with Firebase's message.
/// </summary>
public class BRARATOFirebaseAuthManager
{
    /// <summary>The signed-in user's profile.</summary>
    public User user;

    /// <summary>The signed-in user's record as read from the cloud database, until reset.</summary>
    public MiniJSONObject CloudDatabaseReference;

    public async Task<RequestState> AuthenticationSignUp(string email, string password, string firstName, string lastName, string nickname)
    {
        AuthResult result = await Call(FirebaseAuth.DefaultInstance.CreateUserWithEmailAndPasswordAsync(email, password));
        user = new User
        {
            UserID = result.User.UserId,
            Email = email,
            FirstName = firstName,
            LastName = lastName,
            FullName = $"{firstName} {lastName}",
            NickName = nickname,
            DataRegistration = DateTime.UtcNow.ToString("o")
        };
        return new RequestState();
    }

    public async Task<RequestState> SendEmailVerification()
    {
        await Call(CurrentUser().SendEmailVerificationAsync());
        return new RequestState();
    }

    public async Task<RequestResponse<bool>> CheckCurrentUserIsVerifiedCloud()
    {
        FirebaseUser current = CurrentUser();
        await Call(current.ReloadAsync());
        return new RequestResponse<bool>(current.IsEmailVerified);
    }

    private static FirebaseUser CurrentUser() =>
        FirebaseAuth.DefaultInstance.CurrentUser ?? throw new RequestError { readableMessage = "Nobody is signed in.", errorType = RequestError.ErrorType.Message };

    private static async Task Call(Task task)
    {
        try { await task; }
        catch (Exception e) when (e is not RequestError) { throw new RequestError { rawException = e, readableMessage = e.Message, errorType = RequestError.ErrorType.Exception }; }
    }

    private static async Task<T> Call<T>(Task<T> task)
    {
        await Call((Task)task);
        return task.Result;
    }
}
