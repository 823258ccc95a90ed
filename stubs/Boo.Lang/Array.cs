// Plain stand-in for the UnityScript runtime's dynamic Array (UnityScript.Lang), not the real one:
// a growable list of objects with the members the game's scripts call.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		public Array() { }
		public Array(params object[] values) { items.AddRange(values); }

		public int length { get { return items.Count; } }

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		public void Add(object value) { items.Add(value); }
		public void Add(params object[] values) { items.AddRange(values); }
		public void RemoveAt(int index) { items.RemoveAt(index); }

		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}
}
