using System;
using System.Collections.Generic;

/// <summary>
/// The game's event bus. Listeners are kept per event type, and fire calls the listeners of the
/// event's own runtime type only, so a listener of a base type does not hear its subclasses.
/// </summary>
public static class EventManager
{
    public delegate void GenericDelegate<T>(T evt) where T : EventManagerEvent;

    /// <summary>
    /// One caller per event type that has ever had a listener. It casts the event and calls the
    /// listeners registered for that type at the moment of firing.
    /// </summary>
    private static readonly Dictionary<Type, Action<EventManagerEvent>> s_dispatchers = new Dictionary<Type, Action<EventManagerEvent>>();

    private static class Listeners<T> where T : EventManagerEvent
    {
        public static GenericDelegate<T> handlers;
    }

    /// <summary>
    /// Adding the same method twice makes it run twice per event; each removeListener takes one
    /// of them away.
    /// </summary>
    public static void addListener<T>(GenericDelegate<T> listener) where T : EventManagerEvent
    {
        if (!s_dispatchers.ContainsKey(typeof(T)))
        {
            s_dispatchers[typeof(T)] = (EventManagerEvent evt) =>
            {
                GenericDelegate<T> handlers = Listeners<T>.handlers;
                if (handlers != null)
                {
                    handlers((T)evt);
                }
            };
        }
        Listeners<T>.handlers += listener;
    }

    /// <summary>
    /// A new delegate of the same target and method removes the one that was added, so callers
    /// may pass a method group again. Removing a listener that was never added does nothing.
    /// </summary>
    public static void removeListener<T>(GenericDelegate<T> listener) where T : EventManagerEvent
    {
        Listeners<T>.handlers -= listener;
    }

    /// <summary>
    /// Listeners run at once, on the caller's thread, in the order they were added. A listener
    /// added or removed while the event is being delivered takes effect from the next fire.
    /// </summary>
    public static void fire(EventManagerEvent evt)
    {
        Action<EventManagerEvent> dispatcher;
        if (s_dispatchers.TryGetValue(evt.GetType(), out dispatcher))
        {
            dispatcher(evt);
        }
    }
}
