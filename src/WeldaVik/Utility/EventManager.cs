/*
 * A static event bus: each EventID maps to one stored multicast delegate, and each method has
 * overloads for callbacks with zero, one or two arguments. StartListening appends a handler unless
 * an equal one with the same target and method is already registered. StopListening removes it and
 * drops the key once nothing is left, so every stored value is non-null. TriggerEvent casts the
 * stored delegate to the requested callback type and invokes it. Every lookup casts with as, so
 * one EventID must be used with a single callback shape throughout.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void Callback();
public delegate void Callback<T>(T arg);
public delegate void Callback<T, K>(T arg1, K arg2);

/// <summary>
/// Event keys; each pairs with one callback shape, e.g. LevelChanged takes an int in UIManager.
/// </summary>
public enum EventID
{
    LevelChanged,
    GhostEventStart,
    GhostEventFail,
    GhostEventSuccess,
    GameOver,
    PlayersInstantiated,
    FailsChanged,
    LevelUp
}

namespace WeldaVik.Utility
{
    public static class EventManager
    {
        /// <summary>
        /// Holds one combined delegate per event; it is static, so it outlives scene loads and
        /// listeners must unsubscribe themselves.
        /// </summary>
        private static Dictionary<EventID, System.Delegate> m_Events = new Dictionary<EventID, System.Delegate>();

        public static void StartListening(EventID inEvent, Callback inHandler)
        {
            if(m_Events.ContainsKey(inEvent))
            {
                // This is non-null whenever the stored shape matches, since empty entries are
                // removed rather than kept.
                var invocationList = (m_Events[inEvent] as Callback)?.GetInvocationList();

                // Delegate equality compares target and method, so a fresh method-group delegate
                // for the same handler still counts as a duplicate.
                for(int i = 0; i < invocationList.Length; i++)
                {
                    // The delegate already is registered
                    if((System.Delegate)inHandler == invocationList[i])
                    {
                        return;
                    }
                }
            }
            else
            {
                // A new key starts as null, and null plus the handler yields just the handler.
                m_Events.Add(inEvent, null);
            }

            m_Events[inEvent] = (m_Events[inEvent] as Callback) + inHandler;
        }

        public static void StartListening<T>(EventID inEvent, Callback<T> inHandler)
        {
            if(m_Events.ContainsKey(inEvent))
            {
                var invocationList = (m_Events[inEvent] as Callback<T>)?.GetInvocationList();

                for(int i = 0; i < invocationList.Length; i++)
                {
                    // The delegate already is registered
                    if((System.Delegate)inHandler == invocationList[i])
                    {
                        return;
                    }
                }
            }
            else
            {
                m_Events.Add(inEvent, null);
            }

            m_Events[inEvent] = (m_Events[inEvent] as Callback<T>) + inHandler;
        }

        public static void StartListening<T, K>(EventID inEvent, Callback<T,K> inHandler)
        {
            if(m_Events.ContainsKey(inEvent))
            {
                var invocationList = (m_Events[inEvent] as Callback<T, K>)?.GetInvocationList();

                for(int i = 0; i < invocationList.Length; i++)
                {
                    // The delegate already is registered
                    if((System.Delegate)inHandler == invocationList[i])
                    {
                        return;
                    }
                }
            }
            else
            {
                m_Events.Add(inEvent, null);
            }

            m_Events[inEvent] = (m_Events[inEvent] as Callback<T, K>) + inHandler;
        }


        public static void StopListening(EventID inEvent, Callback inHandler)
        {
            if(m_Events.ContainsKey(inEvent))
            {
                // Subtraction removes the last matching entry, and removing an absent handler
                // leaves the list unchanged.
                m_Events[inEvent] = (m_Events[inEvent] as Callback) - inHandler;

                if(m_Events[inEvent] == null)
                {
                    // Removing the key when it is empty keeps stored delegates from ever being
                    // null.
                    m_Events.Remove(inEvent);
                }
            }
        }

        public static void StopListening<T>(EventID inEvent, Callback<T> inHandler)
        {
            if(m_Events.ContainsKey(inEvent))
            {
                m_Events[inEvent] = (m_Events[inEvent] as Callback<T>) - inHandler;

                if(m_Events[inEvent] == null)
                {
                    m_Events.Remove(inEvent);
                }
            }
        }

        public static void StopListening<T, K>(EventID inEvent, Callback<T, K> inHandler)
        {
            if(m_Events.ContainsKey(inEvent))
            {
                m_Events[inEvent] = (m_Events[inEvent] as Callback<T,K>) - inHandler;

                if(m_Events[inEvent] == null)
                {
                    m_Events.Remove(inEvent);
                }
            }
        }

        public static void TriggerEvent(EventID inEvent)
        {
            // Delegates are immutable, so a handler that subscribes or unsubscribes during this
            // call does not change who runs now; an exception stops the remaining handlers.
            if(m_Events.ContainsKey(inEvent))
            {
                (m_Events[inEvent] as Callback)?.Invoke();
            }
        }

        public static void TriggerEvent<T>(EventID inEvent, T arg)
        {
            // A listener registered with a different argument type makes the cast null, so nothing
            // runs.
            if(m_Events.ContainsKey(inEvent))
            {
                 (m_Events[inEvent] as Callback<T>)?.Invoke(arg);
            }
        }

        public static void TriggerEvent<T, K>(EventID inEvent, T arg1, K arg2)
        {
            if(m_Events.ContainsKey(inEvent))
            {
                 (m_Events[inEvent] as Callback<T, K>)?.Invoke(arg1, arg2);
            }
        }
    }
}
