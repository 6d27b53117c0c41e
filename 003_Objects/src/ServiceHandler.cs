using System;
using System.Collections.Generic;

/// <summary>
/// The game's services by their type: each is made the first time it is asked for, or is the one
/// registered for it.
/// </summary>
public static class ServiceHandler
{
    private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

    public static void Register<T>(T service) where T : class => services[typeof(T)] = service;

    public static T GetInterface<T>() where T : class, new()
    {
        if (!services.TryGetValue(typeof(T), out object service)) services[typeof(T)] = service = new T();
        return (T)service;
    }
}
