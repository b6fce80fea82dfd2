// Stand-in for the UnityScript runtime's UnityScript.Lang.Array: the members the game's scripts
// call, written from their callers. It is not served by a package registry.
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
			for (int i = 0; i < items.Count; i++) result.SetValue(Convert.ChangeType(items[i], type), i);
			return result;
		}

		public IEnumerator GetEnumerator() { return items.ToArray().GetEnumerator(); }
	}
}
