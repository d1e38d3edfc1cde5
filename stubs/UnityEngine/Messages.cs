// Stand-in for the Unity engine (UnityEngine): finds MonoBehaviour messages (Awake, Update, ...) by name, cached per type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Declared =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal sealed class Table
        {
            public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnApplicationQuit;
        }

        private static readonly Dictionary<Type, Table> tables = new Dictionary<Type, Table>();

        internal static Table For(MonoBehaviour mb)
        {
            if (mb.messages != null) return mb.messages;
            Type type = mb.GetType();
            if (!tables.TryGetValue(type, out Table table))
            {
                table = new Table
                {
                    Awake = FindParameterless(type, "Awake"),
                    OnEnable = FindParameterless(type, "OnEnable"),
                    Start = FindParameterless(type, "Start"),
                    Update = FindParameterless(type, "Update"),
                    FixedUpdate = FindParameterless(type, "FixedUpdate"),
                    LateUpdate = FindParameterless(type, "LateUpdate"),
                    OnDisable = FindParameterless(type, "OnDisable"),
                    OnApplicationQuit = FindParameterless(type, "OnApplicationQuit"),
                };
                tables[type] = table;
            }
            mb.messages = table;
            return table;
        }

        // The most derived method with that name and no parameters, public or private.
        private static MethodInfo FindParameterless(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        // For SendMessage / StartCoroutine(string): a method taking no parameter or one that accepts 'value'.
        // With a value, a one-parameter method is preferred; without, a parameterless one.
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            MethodInfo noParam = null;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0)
                    {
                        if (value == null) return m;
                        noParam ??= m;
                    }
                    else if (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value))
                    {
                        return m;
                    }
                    else if (ps.Length == 1 && value == null && !ps[0].ParameterType.IsValueType)
                    {
                        noParam ??= m;
                    }
                }
            }
            return noParam;
        }
    }
}
