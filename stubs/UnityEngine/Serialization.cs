// Stand-in for the Unity engine: its serializer (field defaults before Awake, Instantiate's clone) and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	internal static class Serialization
	{
		static readonly Assembly Engine = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Public instance fields and [SerializeField] ones, through the class chain (the engine's own classes excluded).</summary>
		internal static FieldInfo[] SerializedFields(Type type)
		{
			if (_fields.TryGetValue(type, out FieldInfo[] f)) return f;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && (t.Assembly != Engine || !typeof(Object).IsAssignableFrom(t)); t = t.BaseType)
				list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => !x.IsInitOnly && !x.IsDefined(typeof(NonSerializedAttribute), false) && (x.IsPublic || x.IsDefined(typeof(SerializeField), true))));
			return _fields[type] = list.ToArray();
		}

		static bool IsSerializableClass(Type t) =>
			t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
			&& t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		static bool UnitySerializes(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && UnitySerializes(t.GetElementType());
			if (IsList(t)) return UnitySerializes(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| IsSerializableClass(t) || t.Assembly == Engine && t.IsClass;
		}

		/// <summary>What Unity's loader leaves in serialized fields: empty arrays/lists/strings, instances, placeholders.</summary>
		internal static void ApplyDefaults(object target, GameObject owner) => Apply(target, owner, 0);

		static void Apply(object target, GameObject owner, int depth)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				Type ft = f.FieldType;
				object v = f.GetValue(target);
				if (v != null)
				{
					if (IsSerializableClass(ft)) Apply(v, owner, depth + 1);
					else if (v is IList items && !(v is Array && ft.GetElementType().IsValueType))
						foreach (object item in items) if (item != null && IsSerializableClass(item.GetType())) Apply(item, owner, depth + 1);
					continue;
				}
				if (ft == typeof(string)) v = "";
				else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
				else if (IsList(ft)) v = Activator.CreateInstance(ft);
				else if (typeof(Object).IsAssignableFrom(ft)) v = owner == null ? null : Placeholder(owner, f.Name, ft);
				else if (IsSerializableClass(ft)) { v = Activator.CreateInstance(ft, true); Apply(v, owner, depth + 1); }
				if (v != null) f.SetValue(target, v);
			}
		}

		/// <summary>
		/// Unity leaves an unassigned object reference null; here a child GameObject is made to
		/// stand in for it, except for abstract types or when a placeholder of that type, or more
		/// than five placeholders, are already above the owner.
		/// </summary>
		static Object Placeholder(GameObject owner, string name, Type type)
		{
			if (type.IsAbstract || !(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))) return null;
			int depth = 0;
			for (Transform t = owner._transform; t != null; t = t._parent)
				if (t.gameObject._placeholderFor != null && (t.gameObject._placeholderFor == type || ++depth > 5)) return null;
			var go = new GameObject(name, false) { _placeholderFor = type };
			go._transform.SetParent(owner._transform, false);
			if (type == typeof(GameObject)) return go;
			return go.GetComponent(type) ?? go.AddComponent(type);
		}

		// Instantiate

		internal static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, false) { _activeSelf = false, _placeholderFor = src._placeholderFor };
			map[src] = go;
			foreach (Component c in src._components)
			{
				if (c is Transform t)
				{
					if (t is RectTransform) go.AddComponent<RectTransform>();
					go._transform.CopyValues(t);
					map[c] = go._transform;
					continue;
				}
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in src._transform._children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc._transform._parent = go._transform;
				go._transform._children.Add(cc._transform);
			}
			go._activeSelf = src._activeSelf;
			return go;
		}

		internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			Type type = src.GetType();
			IEnumerable<FieldInfo> fields = type.Assembly != Engine ? SerializedFields(type).Where(f => UnitySerializes(f.FieldType))
				: AllFields(type);
			foreach (FieldInfo f in fields) f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
		}

		static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly) yield return f;
		}

		static object CloneValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string || depth > 10) return v;
			// A fresh UnityEvent is returned, so no listeners carry over to the clone; Unity
			// copies an event's persistent listeners when it instantiates.
			if (v is Events.UnityEvent) return Activator.CreateInstance(t);
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (IsList(t))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) nl.Add(CloneValue(e, map, depth + 1));
				return nl;
			}
			if (!IsSerializableClass(t)) return v;
			object n = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in SerializedFields(t)) f.SetValue(n, CloneValue(f.GetValue(v), map, depth + 1));
			return n;
		}

		/// <summary>Clones a GameObject (or a Component's GameObject) at the root, where the original is.</summary>
		internal static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// Unity can also instantiate other Objects, such as a ScriptableObject; this stub
			// throws for anything but a GameObject or a Component.
			if (src == null) throw new ArgumentException("Only a GameObject or a Component can be instantiated here.");

			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(src, map);
			clone._activeSelf = false;
			clone.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);

			Transform ct = clone._transform, st = src._transform;
			ct.position = st.position;
			ct.rotation = st.rotation;
			clone._activeSelf = src._activeSelf;
			UnityEngine.Engine.UpdateActivation(clone);
			return original is GameObject ? clone : (Object)map[original];
		}
	}

	public static class JsonUtility
	{
		class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
				Serialization.SerializedFields(objectType).Cast<MemberInfo>().ToList();
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				Type t = p.PropertyType, item = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
				if (typeof(Object).IsAssignableFrom(t)) p.Converter = Reference;
				else if (item != null && typeof(Object).IsAssignableFrom(item)) p.ItemConverter = Reference;
				return p;
			}
		}

		/// <summary>A field holding an engine object is written as its instance id and left alone when read, as Unity does.</summary>
		class ObjectConverter : JsonConverter
		{
			public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
			public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s) { r.Skip(); return existing; }
			public override void WriteJson(JsonWriter w, object value, JsonSerializer s)
			{
				w.WriteStartObject(); w.WritePropertyName("instanceID"); w.WriteValue(((Object)value)._id); w.WriteEndObject();
			}
		}

		static readonly ObjectConverter Reference = new ObjectConverter();
		/// <summary>
		/// Enums are written as names through StringEnumConverter, while Unity's JsonUtility writes
		/// them as numbers.
		/// </summary>
		static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			DateParseHandling = DateParseHandling.None,
			Converters = { new StringEnumConverter() },
		};

		public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, Formatting.None, Settings);
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (!string.IsNullOrEmpty(json)) JsonConvert.PopulateObject(json, objectToOverwrite, Settings);
		}
	}
}
