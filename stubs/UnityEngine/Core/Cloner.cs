// Stand-in for the Unity engine: what Instantiate does. A GameObject is cloned with its children
// and components. Fields that Unity serializes (public or [SerializeField], not static, readonly or
// [NonSerialized], of a type Unity serializes) are copied: references to objects inside the cloned
// hierarchy point at their clones, other engine objects are shared, [Serializable] plain classes
// and structs, arrays and lists are copied by value with the same rules. Every other field keeps
// the value its constructor gave it. The clone's name ends in "(Clone)"; an active clone gets
// Awake and OnEnable at once (Start comes before its first Update).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 10; // Unity's limit for nested plain classes

        private static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> serializableTypes = new Dictionary<Type, bool>();
        private static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            switch (original)
            {
                case GameObject go:
                    return CloneGameObject(go, placed, position, rotation);
                case Component c:
                    {
                        int index = c.gameObject.components.IndexOf(c);
                        GameObject clone = CloneGameObject(c.gameObject, placed, position, rotation);
                        return index >= 0 && index < clone.components.Count ? clone.components[index] : null;
                    }
                case ScriptableObject so:
                    {
                        var clone = ScriptableObject.CreateInstance(so.GetType());
                        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [so] = clone };
                        CopyFields(so, clone, map, 0);
                        clone.name = so.name + "(Clone)";
                        return clone;
                    }
                default:
                    {
                        // Other engine objects are copied member by member, so a field that holds
                        // an array, a list or a plain class object is shared with the original.
                        // Unity instead gives the clone its own copy of each serialized field.
                        MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
                        var clone = (Object)memberwise.Invoke(original, null);
                        clone.destroyPending = false;
                        clone.name = original.name + "(Clone)";
                        return clone;
                    }
            }
        }

        private static GameObject CloneGameObject(GameObject original, bool placed, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject root;
            EngineLoop.holdActivation++;
            try
            {
                root = CloneTree(original, null, map, pairs);
                foreach ((Component from, Component to) in pairs) CopyFields(from, to, map, 0);
                root.name = original.name + "(Clone)";
                Transform t = root.transform;
                t.localPosition = placed ? position : original.transform.position;
                t.localRotation = placed ? rotation : original.transform.rotation;
                t.localScale = original.transform.localScale;
            }
            finally
            {
                EngineLoop.holdActivation--;
            }
            if (EngineLoop.holdActivation == 0) Lifecycle.RefreshTree(root);
            return root;
        }

        // Makes the GameObjects and components (no field values yet), recording original -> clone.
        private static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<object, object> map,
            List<(Component, Component)> pairs)
        {
            GameObject dst = GameObject.CreateRaw(src.name, src.transform is RectTransform);
            dst.SetActiveRaw(src.activeSelf);
            dst.tag = src.tag;
            dst.layer = src.layer;
            map[src] = dst;
            map[src.transform] = dst.transform;
            pairs.Add((src.transform, dst.transform));
            if (parent != null)
            {
                dst.transform.AttachRaw(parent.transform);
                dst.transform.localPosition = src.transform.localPosition;
                dst.transform.localRotation = src.transform.localRotation;
                dst.transform.localScale = src.transform.localScale;
            }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = dst.CreateComponent(c.GetType());
                dst.components.Add(copy);
                EngineLoop.RegisterComponent(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.transform.children)
            {
                if (!child.gameObject.destroyed) CloneTree(child.gameObject, dst, map, pairs);
            }
            return dst;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object clone) ? clone : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (t.IsArray)
            {
                var source = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map, depth), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (t.IsValueType && t.Assembly == engine) return value; // Vector3, Color, LayerMask...
            // A [Serializable] class or struct: a new one, with its serialized fields copied.
            if (depth >= MaxDepth) return t.IsValueType ? Activator.CreateInstance(t) : null;
            object plain = NewPlain(t);
            CopyFields(value, plain, map, depth + 1);
            return plain;
        }

        private static object NewPlain(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        private static FieldInfo[] SerializedFields(Type type)
        {
            lock (serializedFields)
            {
                if (serializedFields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            }
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!IsSerializable(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            FieldInfo[] result = list.ToArray();
            lock (serializedFields)
            {
                serializedFields[type] = result;
            }
            return result;
        }

        // The field types that Unity serializes.
        private static bool IsSerializable(Type t)
        {
            lock (serializableTypes)
            {
                if (serializableTypes.TryGetValue(t, out bool known)) return known;
            }
            bool result;
            if (t.IsArray)
            {
                result = t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            }
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                result = IsElement(t.GetGenericArguments()[0]);
            }
            else
            {
                result = IsElement(t);
            }
            lock (serializableTypes)
            {
                serializableTypes[t] = result;
            }
            return result;
        }

        // A type that can be a field's value or an element of a serialized array or list.
        private static bool IsElement(Type t)
        {
            if (t.IsPrimitive) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || t.IsGenericTypeDefinition || t.IsAbstract || t.IsInterface || t.IsPointer) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
            if (t.IsValueType && t.Assembly == engine) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>)) return false;
            string ns = t.Namespace ?? "";
            if (ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }
    }
}
