using System;
using System.Reflection;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Small helpers for building a scene as plain data: objects, components, blank assets, and the
	/// nesting of a UI script's panels (which decides what is shown when a panel is switched off).
	/// </summary>
	public static class SceneKit
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static GameObject Obj(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		public static T Add<T>(string name, Transform parent) where T : Component
		{
			return Obj(name, parent).AddComponent<T>();
		}

		/// <summary>A blank engine asset (Sprite, AudioClip, Material...) with a name.</summary>
		public static T Asset<T>(string name) where T : UnityEngine.Object, new()
		{
			T asset = new T();
			asset.name = name;
			return asset;
		}

		/// <summary>
		/// Makes the named serialized fields of ui as child objects, nested as spec says. Each line is
		/// "parent: child child ...", where parent is "." (ui's own object) or a field made earlier (or
		/// made here under ui's object). A field of type GameObject gets the object, Transform or
		/// RectTransform its transform, any other component type a new component of that type.
		/// </summary>
		public static void Layout(Component ui, string spec)
		{
			foreach (string rawLine in spec.Split('\n'))
			{
				string line = rawLine.Trim();
				if (line.Length == 0) continue;
				int colon = line.IndexOf(':');
				string parentName = line.Substring(0, colon).Trim();
				Transform parent = parentName == "." ? ui.transform : Make(ui, parentName, ui.transform);
				foreach (string child in line.Substring(colon + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
				{
					Make(ui, child, parent);
				}
			}
		}

		/// <summary>The field's object, made under parent if the field is still unset.</summary>
		static Transform Make(Component ui, string fieldName, Transform parent)
		{
			FieldInfo field = FindField(ui.GetType(), fieldName);
			object current = field.GetValue(ui);
			if (current is Component existing && existing != null) return existing.transform;
			if (current is GameObject existingObject && existingObject != null) return existingObject.transform;

			GameObject go = Obj(fieldName, parent);
			Type type = field.FieldType;
			if (type == typeof(GameObject)) field.SetValue(ui, go);
			else if (typeof(Transform).IsAssignableFrom(type)) field.SetValue(ui, go.transform);
			else field.SetValue(ui, go.AddComponent(type));
			return go.transform;
		}

		static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, Fields | BindingFlags.DeclaredOnly);
				if (field != null) return field;
			}
			throw new ArgumentException(type.Name + " has no field " + name);
		}

		/// <summary>count objects of component T under parent, named name1, name2...</summary>
		public static T[] Row<T>(string name, int count, Transform parent) where T : Component
		{
			T[] row = new T[count];
			for (int i = 0; i < count; i++) row[i] = Add<T>(name + (i + 1), parent);
			return row;
		}
	}
}
