/// <summary>
/// The one instance of T, as callers that name it SingletonMonoBehaviour read it (lower-case
/// instance); the lookup and registration are Singleton's.
/// </summary>
public class SingletonMonoBehaviour<T> : Singleton<T> where T : Singleton<T>
{
    public new static T instance => Instance;
}
