// Stand-in for the NotificationCenter script the game's objects observe and post through: each notification calls the observer's method of the same name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class Notification
{
    public Component sender;
    public string name;
    public object data;

    public Notification(Component sender, string name, object data)
    {
        this.sender = sender;
        this.name = name;
        this.data = data;
    }
}

public class NotificationCenter
{
    private static NotificationCenter defaultCenter;

    // Observers per notification name, each once, in the order they registered.
    private readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter() => defaultCenter ?? (defaultCenter = new NotificationCenter());

    public void AddObserver(Component observer, string name)
    {
        if (!observers.TryGetValue(name, out List<Component> list)) observers[name] = list = new List<Component>();
        if (!list.Exists(o => ReferenceEquals(o, observer))) list.Add(observer);
    }

    public void RemoveObserver(Component observer, string name)
    {
        if (observers.TryGetValue(name, out List<Component> list)) list.RemoveAll(o => ReferenceEquals(o, observer));
    }

    public void PostNotification(Component sender, string name) => PostNotification(sender, name, null);

    // Destroyed observers are dropped; one without a method of that name is passed over. A copy is walked, so handlers may post or (un)register.
    public void PostNotification(Component sender, string name, object data)
    {
        if (!observers.TryGetValue(name, out List<Component> list)) return;
        list.RemoveAll(o => o == null);
        Notification notification = new Notification(sender, name, data);
        foreach (Component observer in list.ToArray())
        {
            if (observer == null) continue;
            MethodInfo method = FindHandler(observer.GetType(), name);
            if (method != null) method.Invoke(observer, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 1 ? new object[] { notification } : null, null);
        }
    }

    // The handler may have any access level and sit in any base class; it takes one Notification or nothing.
    private static MethodInfo FindHandler(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (method.Name != name) continue;
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 0 || parameters.Length == 1 && parameters[0].ParameterType == typeof(Notification)) return method;
            }
        }
        return null;
    }
}
