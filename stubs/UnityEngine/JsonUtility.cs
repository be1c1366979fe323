// Stand-in for the Unity engine (plain, for running the game's scripts in a console host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            Fill(objectToOverwrite, JObject.Parse(json));

        private static void Fill(object target, JObject json)
        {
            foreach (FieldInfo field in Cloner.SerializedFields(target.GetType(), false))
            {
                if (json.TryGetValue(field.Name, out JToken token))
                {
                    field.SetValue(target, Read(token, field.FieldType));
                }
            }
        }

        private static object Read(JToken token, Type type)
        {
            if (token.Type == JTokenType.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                // An engine-object field gets a new placeholder whose name is the JSON string,
                // unlike Unity, which writes and reads object references by instance ID.
                var placeholder = (Object)Activator.CreateInstance(type, true);
                placeholder.name = token.Value<string>();
                return placeholder;
            }
            if (type.IsEnum)
            {
                return token.Type == JTokenType.String
                    ? Enum.Parse(type, token.Value<string>())
                    : Enum.ToObject(type, token.Value<long>());
            }
            if (type.IsArray)
            {
                var items = (JArray)token;
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(Read(items[i], type.GetElementType()), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JToken item in (JArray)token)
                {
                    list.Add(Read(item, type.GetGenericArguments()[0]));
                }
                return list;
            }
            if (token is JObject obj && !type.IsPrimitive)
            {
                object value = Activator.CreateInstance(type, true);
                Fill(value, obj);
                return value;
            }
            return token.ToObject(type);
        }
    }
}
