// Stand-in for the Unity engine: fills an object's serialized fields from JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// Sets the serialized fields (public or [SerializeField]) named in json: numbers, bools, strings, enums (as
        /// numbers), structs such as Vector2Int {x,y} or Color {r,g,b,a}, arrays, lists and [Serializable] classes.
        /// Fields json leaves out, and engine object references, are left alone.
        /// </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                Fill(objectToOverwrite, document.RootElement);
            }
        }

        static void Fill(object target, JsonElement json)
        {
            if (json.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            foreach (FieldInfo field in Cloner.SerializedFields(target.GetType()))
            {
                if (json.TryGetProperty(field.Name, out JsonElement value) && value.ValueKind != JsonValueKind.Null
                    && !typeof(Object).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(target, Read(value, field.FieldType, field.GetValue(target)));
                }
            }
        }

        static object Read(JsonElement json, Type type, object existing)
        {
            if (typeof(Object).IsAssignableFrom(type) || json.ValueKind == JsonValueKind.Null)
            {
                return existing;
            }
            if (type == typeof(string))
            {
                return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
            }
            if (type == typeof(bool))
            {
                return json.ValueKind == JsonValueKind.True || (json.ValueKind == JsonValueKind.Number && json.GetDouble() != 0);
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, json.GetInt64());
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(json.GetDouble(), type);
            }
            // Arrays and lists nested inside one another are read here by recursion, unlike Unity,
            // whose serializer skips fields of such nested container types.
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, json.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in json.EnumerateArray())
                {
                    array.SetValue(Read(item, element, Default(element)), i++);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in json.EnumerateArray())
                {
                    list.Add(Read(item, element, Default(element)));
                }
                return list;
            }
            object target = existing ?? Cloner.NewInstance(type);
            Fill(target, json);
            return target;
        }

        static object Default(Type type) => type.IsValueType ? Activator.CreateInstance(type) : null;
    }
}
