// The host's stand-in for Unity's domain reload on entering play mode: the game scripts' static
// fields go back to their initial values, so every Host.Start in one process (tests) starts from
// the same state. The values of value-type statics are taken when this assembly loads (no game
// code has run then); reference-type statics go back to null (src initializes none of them).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Example
{
    public static class DomainReload
    {
        private static readonly List<(FieldInfo field, object value)> initial = new List<(FieldInfo, object)>();

        [ModuleInitializer]
        internal static void Record()
        {
            foreach (FieldInfo f in StaticFields())
            {
                initial.Add((f, f.FieldType.IsValueType ? f.GetValue(null) : null));
            }
        }

        public static void ResetStatics()
        {
            foreach ((FieldInfo field, object value) in initial) field.SetValue(null, value);
        }

        private static IEnumerable<FieldInfo> StaticFields()
        {
            Assembly game = typeof(PCInput).Assembly;
            Type[] types;
            try { types = game.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
            foreach (Type type in types)
            {
                if (type.ContainsGenericParameters || type.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral && !f.IsInitOnly) yield return f;
                }
            }
        }
    }
}
