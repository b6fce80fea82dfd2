// Stand-in for the UnityScript runtime (UnityScript.Lang.Array, UnityRuntimeServices) and for Boo's
// Boo.Lang.Runtime.RuntimeServices.Coerce: the members the game's scripts call, written from their
// callers. Neither is served by a package registry.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	/// <summary>UnityScript's growable, untyped array.</summary>
	public class Array : IEnumerable
	{
		readonly List<object> items;

		public Array() { items = new List<object>(); }
		public Array(int capacity) { items = new List<object>(capacity); }

		public int length { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }

		public void Add(object value) { items.Add(value); }
		public void Clear() { items.Clear(); }

		/// <summary>A built-in array of that element type, each item converted to it.</summary>
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++) result.SetValue(Boo.Lang.Runtime.RuntimeServices.Coerce(items[i], type), i);
			return result;
		}

		public IEnumerator GetEnumerator() { return items.ToArray().GetEnumerator(); }
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj) { return ((IEnumerable)obj).GetEnumerator(); }

		/// <summary>Writes an item back into an enumerated collection; a Transform's children need nothing.</summary>
		public static void Update(IEnumerator enumerator, object newValue) { }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>Converts a value to the type: as it is when it already is one, else by IConvertible.</summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, toType);
		}
	}
}
