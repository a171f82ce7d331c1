using System;
using System.Collections.Generic;

/// <summary>
/// Holds the one registered instance of each service type, so scripts can reach a service
/// without a scene reference.
/// </summary>
public static class ServiceLocator
{
    /// <summary>
    /// Registered services by the type they were registered under.
    /// </summary>
    private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

    /// <summary>
    /// Registers the instance for T, replacing any earlier one.
    /// </summary>
    /// <param name="service">The service instance.</param>
    public static void Register<T>(T service)
    {
        services[typeof(T)] = service;
    }

    /// <summary>
    /// Gets the instance registered for T; throws when none is registered.
    /// </summary>
    public static T Get<T>()
    {
        return (T)services[typeof(T)];
    }

    /// <summary>
    /// Removes every registration.
    /// </summary>
    public static void Clear()
    {
        services.Clear();
    }
}
