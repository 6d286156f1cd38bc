// Stand-in for the Unity engine: Instantiate's copy of serialized data, and which fields Unity serializes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool hasParent)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original is ScriptableObject ? CopyScriptableObject(original) : original.CloneAsset();
                copy.m_Destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            List<Component> originals = new List<Component>();
            GameObject clone = CloneTree(source, map, originals);
            clone.name = source.name + "(Clone)";
            foreach (Component component in originals)
            {
                CopyFields(component, map[component], map, 0);
            }

            Transform from = source.transform;
            Transform to = clone.transform;
            if (hasParent && parent)
            {
                to.SetParent(parent, false);
            }
            else
            {
                to.m_LocalPosition = from.position;
                to.m_LocalRotation = from.rotation;
                EngineHost.Refresh(clone);
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component> originals)
        {
            Transform from = source.transform;
            GameObject clone = from is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            clone.SetActiveSilently(source.activeSelf);
            Transform to = clone.transform;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalRotation = from.m_LocalRotation;
            to.m_LocalScale = from.m_LocalScale;
            if (from is RectTransform fromRect && to is RectTransform toRect)
            {
                toRect.m_Pivot = fromRect.m_Pivot;
                toRect.m_SizeDelta = fromRect.m_SizeDelta;
            }
            map[source] = clone;
            map[from] = to;

            foreach (Component component in source.m_Components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.Attach(copy);
                if (copy is MonoBehaviour behaviour)
                {
                    EngineHost.AddBehaviour(behaviour, false);
                }
                map[component] = copy;
                originals.Add(component);
            }

            foreach (Transform child in from.m_Children)
            {
                GameObject childClone = CloneTree(child.m_GameObject, map, originals);
                childClone.transform.m_Parent = to;
                to.m_Children.Add(childClone.transform);
            }
            return clone;
        }

        static Object CopyScriptableObject(Object original)
        {
            ScriptableObject copy = ScriptableObject.CreateInstance(original.GetType());
            CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceComparer.Instance), 0);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType()))
            {
                field.SetValue(to, CopyValue(field.GetValue(from), field.FieldType, map, depth));
            }
        }

        /// <summary>
        /// Engine objects inside the cloned hierarchy become their clones, others are kept; arrays, lists and
        /// [Serializable] classes are copied deep (a null one comes out empty, as Unity's serializer makes it).
        /// </summary>
        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                return value != null && map.TryGetValue((Object)value, out Object mapped) ? mapped : value;
            }
            if (type.IsValueType || type == typeof(string))
            {
                return value;
            }
            if (depth > 7)
            {
                return null;
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array source = (Array)value ?? Array.CreateInstance(element, 0);
                Array array = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    array.SetValue(CopyValue(source.GetValue(i), element, map, depth + 1), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                if (value != null)
                {
                    foreach (object item in (IList)value)
                    {
                        list.Add(CopyValue(item, element, map, depth + 1));
                    }
                }
                return list;
            }
            object copy = NewInstance(type);
            if (value != null)
            {
                CopyFields(value, copy, map, depth + 1);
            }
            return copy;
        }

        /// <summary>A fresh instance with its field initialisers run, or a blank one when the type has no parameterless constructor.</summary>
        internal static object NewInstance(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>
        /// Instance fields Unity serializes: public or [SerializeField], not const, readonly or [NonSerialized],
        /// of a serializable type; private fields of base classes included.
        /// </summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(flags))
                {
                    if (!field.IsInitOnly && !field.IsLiteral && !field.IsDefined(typeof(NonSerializedAttribute), false)
                        && (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                        && IsSerializable(field.FieldType, true))
                    {
                        fields.Add(field);
                    }
                }
            }
            cached = fields.ToArray();
            s_Fields[type] = cached;
            return cached;
        }

        static bool IsSerializable(Type type, bool allowCollection)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return allowCollection && type.GetArrayRank() == 1 && IsSerializable(type.GetElementType(), false);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return allowCollection && IsSerializable(type.GetGenericArguments()[0], false);
            }
            return !type.IsAbstract && !type.IsInterface && !typeof(Delegate).IsAssignableFrom(type)
                && type.IsDefined(typeof(SerializableAttribute), false)
                && !(type.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
        }

        sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public bool Equals(Object x, Object y) => ReferenceEquals(x, y);

            public int GetHashCode(Object obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }
    }
}
