/*
 * Static registry holding one service per type: Provide replaces any earlier service and Get
 * returns null when none is registered.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WeldaVik.Utility
{
    public class ServiceLocator
    {
        private static Dictionary<System.Type, object> m_Services = new Dictionary<System.Type, object>();

        public static T Get<T>() where T : class
        {
            if(!m_Services.ContainsKey(typeof(T)))
            {
                return null;
            }

            return m_Services[typeof(T)] as T;
        }

        public static void Provide<T>(T service) where T : class
        {
            // Keyed by T as written, not by the object's runtime type, so Get must ask for the
            // same type that Provide used.
            m_Services[typeof(T)] = service;
        }
    }
}
