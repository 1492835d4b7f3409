// Helpers the scene layouts use to create objects and wire the game's serialized fields, as a scene file would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Layout
{
    /// <summary>
    /// Instance fields of any access, but only those the type itself declares. Set, Get and
    /// FillBlanks therefore climb through BaseType themselves, which is how they reach private
    /// fields inherited from a base class.
    /// </summary>
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>A new object under parent (a root when null); UI objects get a RectTransform.</summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true, bool ui = true)
    {
        // With ui set, the object gets a RectTransform so that it takes part in Canvas layout;
        // otherwise it has a plain Transform.
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // Passing false keeps the new object's local position, rotation and scale as created
        // rather than preserving its world placement.
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A null parent makes a root object; this overload always uses the default ui, so the object
    /// gets a RectTransform.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent, bool active = true) { return Obj(name, parent == null ? null : parent.transform, active); }

    /// <summary>A new object holding a component of type T.</summary>
    public static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static Text Text(string name, GameObject parent, string text = "")
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>A button whose click runs the action, with a child Text for its label.</summary>
    public static Button Button(string name, GameObject parent, UnityAction onClick = null, string label = "")
    {
        var b = Add<Button>(name, parent);
        // The label is a child object named "Text", so GetComponentInChildren<Text> on the button
        // finds it.
        Text("Text", b.gameObject, label);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Toggle Toggle(string name, GameObject parent, ToggleGroup group = null, bool isOn = false)
    {
        var t = Add<Toggle>(name, parent);
        t.isOn = isOn;
        if (group != null) t.group = group;
        return t;
    }

    /// <summary>Sets a serialized field (public or [SerializeField] private) by name, as the Inspector does.</summary>
    public static T Set<T>(T target, string field, object value)
    {
        FieldInfo f = null;
        // Searches from the runtime type upward, and the first type declaring the name wins, so a
        // field redeclared in a subclass hides the base one.
        for (Type t = target.GetType(); t != null && f == null; t = t.BaseType) f = t.GetField(field, Fields);
        // A misspelled field name fails the layout at once, naming the runtime type and the field.
        if (f == null) throw new MissingFieldException(target.GetType().Name, field);
        // Conversion is tried only when the value does not already fit the field; null is stored
        // as is.
        if (value != null && !f.FieldType.IsInstanceOfType(value))
        {
            // Any sequence, including a lazy LINQ Select, becomes an array of the field's element
            // type; three GameObjects given to a GameObject[] field become a GameObject[3].
            if (f.FieldType.IsArray && value is IEnumerable items)
            {
                // ToArray evaluates the sequence exactly once, so a Select that creates objects
                // runs once here. Array.SetValue throws when an element does not fit the element
                // type.
                var list = items.Cast<object>().ToArray();
                var array = Array.CreateInstance(f.FieldType.GetElementType(), list.Length);
                for (int i = 0; i < list.Length; i++) array.SetValue(list[i], i);
                value = array;
            }
            else if (typeof(IList).IsAssignableFrom(f.FieldType) && value is IEnumerable seq)
            {
                // The field's list type must have a parameterless constructor; items are added in
                // sequence order.
                var list = (IList)Activator.CreateInstance(f.FieldType);
                foreach (var item in seq) list.Add(item);
                value = list;
            }
        }
        // A value that still does not fit the field makes FieldInfo.SetValue throw
        // ArgumentException.
        f.SetValue(target, value);
        return target;
    }

    public static object Get(object target, string field)
    {
        FieldInfo f = null;
        for (Type t = target.GetType(); t != null && f == null; t = t.BaseType) f = t.GetField(field, Fields);
        // Unlike Set, there is no missing-field check here.
        return f.GetValue(target);
    }

    /// <summary>Gives every serialized engine-object field the layout left unset a blank placeholder of its type, and
    /// every serialized plain object and string a default value, as Unity's serializer does. A field typed as one of
    /// the game's singletons points to its live instance.</summary>
    public static void FillBlanks(IEnumerable<GameObject> objects)
    {
        // Tracks visited objects by reference, so each object is filled once and a reference cycle
        // cannot loop forever.
        var done = new HashSet<object>(ReferenceEqualityComparer.Instance);
        // Starts from every MonoBehaviour on the given objects; Fill adds placeholders' scripts,
        // ScriptableObjects and nested plain objects, so the fill spreads breadth-first through
        // the whole object graph.
        var queue = new Queue<object>(objects.SelectMany(g => g.GetComponents<MonoBehaviour>()));
        while (queue.Count > 0)
        {
            object target = queue.Dequeue();
            if (!done.Add(target)) continue;
            // Plain objects and ScriptableObjects have no host, so placeholders made for their
            // fields become root objects.
            Component host = target as Component;
            // Only types from the game's assembly are walked; the loop stops at engine base
            // classes such as MonoBehaviour, whose fields stay untouched.
            for (Type t = target.GetType(); t != null && t.Assembly == typeof(GameConfig).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    // Follows Unity's serialization rules: skips [NonSerialized] and readonly
                    // fields, and non-public fields lacking [SerializeField].
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    object value = f.GetValue(target);
                    object filled = Fill(f.FieldType, value, f.Name, host, queue);
                    // A field is written only when Fill returned a different object; boxed value
                    // types come back as the same box and are left alone.
                    if (!ReferenceEquals(filled, value)) f.SetValue(target, filled);
                }
        }
    }

    static object Fill(Type type, object value, string name, Component host, Queue<object> queue)
    {
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            var obj = value as UnityEngine.Object;
            // Because obj is typed UnityEngine.Object, == uses Unity's overload, so a destroyed
            // object also counts as missing and gets a placeholder named after the field.
            if (obj == null) obj = Placeholder(type, name, host);
            // Scripts and ScriptableObjects, whether found or newly made, are queued so that their
            // own fields are filled too.
            if (obj is MonoBehaviour || obj is ScriptableObject) queue.Enqueue(obj);
            // When Placeholder returns null for an abstract type, the field keeps its original
            // value.
            return obj ?? value;
        }
        if (type == typeof(string)) return value ?? "";
        if (type.IsArray && IsSerializable(type.GetElementType()))
        {
            // A null array becomes an empty one, and elements are named after the field plus their
            // index, so element 2 of "spots" is "spots2".
            var array = (Array)value ?? Array.CreateInstance(type.GetElementType(), 0);
            for (int i = 0; i < array.Length; i++) array.SetValue(Fill(type.GetElementType(), array.GetValue(i), name + i, host, queue), i);
            return array;
        }
        // Only List<T> itself is handled here, not other IList types.
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(type.GetGenericArguments()[0]))
        {
            var list = (IList)value ?? (IList)Activator.CreateInstance(type);
            for (int i = 0; i < list.Count; i++) list[i] = Fill(type.GetGenericArguments()[0], list[i], name + i, host, queue);
            return list;
        }
        // A [Serializable] class from the game's assembly is created if null, through a non-public
        // constructor if need be, and queued so its fields are filled. Structs are left as they
        // are.
        if (type.IsClass && type.IsSerializable && type.Assembly == typeof(GameConfig).Assembly)
        {
            value = value ?? Activator.CreateInstance(type, true);
            queue.Enqueue(value);
        }
        return value;
    }

    /// <summary>A script that keeps its one instance in a static field of its own type.</summary>
    static bool IsSingleton(Type t)
    {
        // A type counts as a singleton when any static field has exactly that type.
        return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.FieldType == t);
    }

    static bool IsSerializable(Type t)
    {
        // Decides whether the elements of an array or list are walked: engine objects, strings,
        // value types and [Serializable] types.
        return typeof(UnityEngine.Object).IsAssignableFrom(t) || t == typeof(string) || t.IsValueType || t.IsSerializable;
    }

    static UnityEngine.Object Placeholder(Type type, string name, Component host)
    {
        // An abstract type gets no placeholder, so the field stays unset.
        if (type.IsAbstract) return null;
        // GameObject and Transform placeholders are new children of the host; they get
        // RectTransforms because Obj's ui defaults to true.
        if (type == typeof(GameObject)) return Obj(name, host == null ? null : host.gameObject);
        if (typeof(Transform).IsAssignableFrom(type)) return Obj(name, host == null ? null : host.gameObject).transform;
        if (type.Assembly == typeof(GameConfig).Assembly && typeof(Component).IsAssignableFrom(type) && IsSingleton(type))
        {
            // For a singleton, the first existing component of the type in Engine.Objects is
            // reused; if there is none, one is created below.
            var existing = Engine.Objects.SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(type.IsInstanceOfType);
            if (existing != null) return existing;
        }
        if (typeof(Component).IsAssignableFrom(type)) return Obj(name, host == null ? null : host.gameObject).AddComponent(type);
        // A Texture field receives a Texture2D instance.
        if (type == typeof(Texture)) type = typeof(Texture2D);
        // Other engine objects are built through a parameterless constructor, which may be
        // non-public; Activator throws MissingMethodException when the type has none.
        var blank = (UnityEngine.Object)Activator.CreateInstance(type, true);
        blank.name = name;
        return blank;
    }
}
