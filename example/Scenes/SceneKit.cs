// The host's stand-in for the Unity editor: helpers that make GameObjects, UI objects, prefabs and
// serialized data in code, and set serialized fields by reflection as Unity's scene loading does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example.Scenes
{
    /// <summary>The layers of the project settings (the names the scripts ask for).</summary>
    public static class Layers
    {
        public const int Default = 0;
        public const int TransparentFX = 1;
        public const int IgnoreRaycast = 2;
        public const int Water = 4;
        public const int UI = 5;
        public const int Player = 8;
        public const int DetectableEnemy = 9;

        public static void Register()
        {
            LayerMask.SetLayerName(Default, "Default");
            LayerMask.SetLayerName(TransparentFX, "TransparentFX");
            LayerMask.SetLayerName(IgnoreRaycast, "Ignore Raycast");
            LayerMask.SetLayerName(Water, "Water");
            LayerMask.SetLayerName(UI, "UI");
            LayerMask.SetLayerName(Player, "player");
            LayerMask.SetLayerName(DetectableEnemy, World.DetectableEnemy.PHYSICS_LAYER);
        }
    }

    public static class SceneKit
    {
        private const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // ---------------------------------------------------------------- serialized fields

        /// <summary>
        /// Sets a field (public or private, declared on the type or any base class) as the scene
        /// loader does. Arrays and lists are converted into each other, numbers into the field's
        /// number type, strings and numbers into enums, an int into a LayerMask.
        /// </summary>
        public static T Set<T>(T target, string field, object value) where T : class
        {
            FieldInfo f = FindField(target.GetType(), field);
            f.SetValue(target, Convert(value, f.FieldType));
            return target;
        }

        /// <summary>Reads a field (public or private, any base class).</summary>
        public static object Get(object target, string field)
        {
            return FindField(target.GetType(), field).GetValue(target);
        }

        /// <summary>Appends elements to an array or list field (e.g. a location's mobsData).</summary>
        public static void Append(object target, string field, params object[] items)
        {
            FieldInfo f = FindField(target.GetType(), field);
            Type element = ElementType(f.FieldType);
            var list = new List<object>();
            if (f.GetValue(target) is IEnumerable old)
            {
                foreach (object o in old) list.Add(o);
            }
            foreach (object item in items) list.Add(ToElement(item, element));
            f.SetValue(target, Convert(list, f.FieldType));
        }

        /// <summary>
        /// A [Serializable] plain object of the given type (private nested types too) with the
        /// fields named by the properties of <paramref name="spec"/>, e.g. new { thing = apple, minAmount = 1 }.
        /// </summary>
        public static object Data(Type type, object spec)
        {
            object o = Activator.CreateInstance(type, true);
            if (spec != null)
            {
                foreach (PropertyInfo p in spec.GetType().GetProperties())
                {
                    FieldInfo f = FindField(type, p.Name);
                    f.SetValue(o, Convert(p.GetValue(spec), f.FieldType));
                }
            }
            return o;
        }

        public static T Data<T>(object spec) => (T)Data(typeof(T), spec);

        /// <summary>
        /// Sets an array or list field from element specs: each is either an element already, or an
        /// anonymous object whose properties name the element's fields (see <see cref="Data"/>).
        /// </summary>
        public static void SetList(object target, string field, params object[] specs)
        {
            FieldInfo f = FindField(target.GetType(), field);
            Type element = ElementType(f.FieldType);
            var list = new List<object>();
            foreach (object spec in specs) list.Add(ToElement(spec, element));
            f.SetValue(target, Convert(list, f.FieldType));
        }

        /// <summary>The nested type (private too) of a class, e.g. ResourcePoint's Resource.</summary>
        public static Type Nested(Type outer, string name)
        {
            Type t = outer.GetNestedType(name, BindingFlags.Public | BindingFlags.NonPublic);
            if (t == null) throw new ArgumentException(outer.Name + " has no nested type " + name);
            return t;
        }

        private static object ToElement(object spec, Type element)
        {
            if (spec == null || element.IsInstanceOfType(spec)) return spec;
            if (element.IsEnum || element.IsPrimitive || element == typeof(string)) return Convert(spec, element);
            if (spec.GetType().Name.Contains("AnonymousType")) return Data(element, spec);
            return Convert(spec, element);
        }

        public static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Instance);
                if (f != null) return f;
                // auto-properties with [field: SerializeField] and the like
                f = t.GetField("<" + name + ">k__BackingField", Instance);
                if (f != null) return f;
            }
            throw new ArgumentException(type.FullName + " has no field " + name);
        }

        private static Type ElementType(Type collection)
        {
            if (collection.IsArray) return collection.GetElementType();
            if (collection.IsGenericType) return collection.GetGenericArguments()[0];
            throw new ArgumentException(collection + " is not an array or a list");
        }

        public static object Convert(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (type.IsEnum)
            {
                if (value is string s) return Enum.Parse(type, s, true);
                return Enum.ToObject(type, value);
            }
            if (type == typeof(LayerMask))
            {
                LayerMask mask = System.Convert.ToInt32(value);
                return mask;
            }
            if (type.IsArray && value is IEnumerable items && !(value is string))
            {
                Type element = type.GetElementType();
                var list = new List<object>();
                foreach (object o in items) list.Add(ToElement(o, element));
                Array array = Array.CreateInstance(element, list.Count);
                for (int i = 0; i < list.Count; i++) array.SetValue(list[i], i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && value is IEnumerable items2 && !(value is string))
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object o in items2) list.Add(ToElement(o, element));
                return list;
            }
            if (value is Component c && type == typeof(GameObject)) return c.gameObject;
            if (value is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            if (value is IConvertible && (type.IsPrimitive || type == typeof(decimal))) return System.Convert.ChangeType(value, type);
            return value;
        }

        // ---------------------------------------------------------------- objects

        /// <summary>A GameObject, under <paramref name="parent"/> if given, at a local position.</summary>
        public static GameObject NewObject(string name, Transform parent = null, float x = 0, float y = 0)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>A GameObject with the given components added (in order).</summary>
        public static GameObject NewObject(string name, Transform parent, params Type[] components)
        {
            GameObject go = NewObject(name, parent);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>A UI object (its transform is a RectTransform).</summary>
        public static GameObject NewUi(string name, Transform parent = null)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            go.layer = Layers.UI;
            return go;
        }

        public static RectTransform Rect(GameObject go) => (RectTransform)go.transform;

        /// <summary>A prefab asset: kept out of the scene, never gets messages, cloned by Instantiate.</summary>
        public static GameObject NewPrefab(string name, bool ui = false)
        {
            GameObject prefab = EngineLoop.NewPrefab(name);
            if (ui) prefab.AddComponent<RectTransform>();
            return prefab;
        }

        public static T Component<T>(GameObject go) where T : Component
        {
            T c = go.GetComponent<T>();
            return c != null ? c : go.AddComponent<T>();
        }

        // ---------------------------------------------------------------- UI widgets

        /// <summary>The blank sprite of every button.</summary>
        public static readonly Sprite ButtonSprite = new Sprite("button");

        public static Text NewText(string name, Transform parent, string text = "")
        {
            Text t = NewUi(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image NewImage(string name, Transform parent, Sprite sprite = null)
        {
            Image i = NewUi(name, parent).AddComponent<Image>();
            i.sprite = sprite;
            return i;
        }

        public static Slider NewSlider(string name, Transform parent, float min = 0, float max = 100, float value = 0)
        {
            Slider s = NewUi(name, parent).AddComponent<Slider>();
            s.minValue = min;
            s.maxValue = max;
            s.value = value;
            return s;
        }

        /// <summary>A button with an image and a "Text" label child.</summary>
        public static Button NewButton(string name, Transform parent, string label, UnityAction onClick = null)
        {
            GameObject go = NewUi(name, parent);
            go.AddComponent<Image>().sprite = ButtonSprite;
            Button b = go.AddComponent<Button>();
            NewText("Text", go.transform, label);
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        /// <summary>
        /// Wires a button to a public method of a component by name, as the inspector's OnClick list
        /// does (it offers public methods only). Returns false, and wires nothing, if there is none.
        /// The call is persistent: in a prefab, a clone calls the cloned target.
        /// </summary>
        public static bool OnClick(Button button, UnityEngine.Object target, string method)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
            if (m == null) return false;
            button.onClick.AddPersistentListener(target, method);
            return true;
        }

        /// <summary>Wires an InputField's end of edit to a public method taking a string.</summary>
        public static bool OnEndEdit(InputField field, UnityEngine.Object target, string method)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, new[] { typeof(string) }, null);
            if (m == null) return false;
            field.onEndEdit.AddPersistentListener(target, method);
            return true;
        }

        // ---------------------------------------------------------------- world pieces

        public static SpriteRenderer NewRenderer(GameObject go, Sprite sprite, int sortingOrder = 0)
        {
            SpriteRenderer r = Component<SpriteRenderer>(go);
            r.sprite = sprite;
            r.sortingOrder = sortingOrder;
            return r;
        }

        public static BoxCollider2D NewBox(GameObject go, float width, float height, bool trigger = false)
        {
            BoxCollider2D c = go.AddComponent<BoxCollider2D>();
            c.size = new Vector2(width, height);
            c.isTrigger = trigger;
            return c;
        }

        public static CircleCollider2D NewCircle(GameObject go, float radius, bool trigger = false)
        {
            CircleCollider2D c = go.AddComponent<CircleCollider2D>();
            c.radius = radius;
            c.isTrigger = trigger;
            return c;
        }

        public static AudioSource NewAudio(GameObject go, AudioClip clip = null, bool loop = false)
        {
            AudioSource a = go.AddComponent<AudioSource>();
            a.clip = clip;
            a.loop = loop;
            a.playOnAwake = false;
            return a;
        }

        /// <summary>An object with just an AudioSource, under a parent.</summary>
        public static AudioSource NewAudio(string name, Transform parent, AudioClip clip = null, bool loop = false)
        {
            return NewAudio(NewObject(name, parent), clip, loop);
        }
    }
}
