using System;
using System.Collections.Generic;

/// <summary>
/// The game's entry point to its services: one instance of each service type, made the first time
/// it is asked for.
/// </summary>
public static partial class Main
{
    private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

    public static T GetService<T>() where T : class, new()
    {
        if (!services.TryGetValue(typeof(T), out var service))
            services[typeof(T)] = service = new T();
        return (T)service;
    }
}
