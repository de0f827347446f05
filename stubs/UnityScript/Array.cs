// Stand-in for UnityScript.Lang.Array, the JavaScript-style list the scripts use: written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	/// <summary>
	/// Holds only the members its callers use; UnityScript's own Array also offers Push, Pop, Join,
	/// Reverse and more, which are absent here.
	/// </summary>
	public class Array : IList
	{
		readonly List<object> items;

		public Array() { items = new List<object>(); }
		public Array(params object[] items) { this.items = new List<object>(items ?? new object[0]); }

		public static implicit operator Array(object[] items) { return new Array(items); }
		public static implicit operator Array(string[] items) { return new Array((object[])items); }

		public int length
		{
			get { return items.Count; }
			set
			{
				if (value < items.Count)
					items.RemoveRange(value, items.Count - value);
				while (items.Count < value)
					items.Add(null);
			}
		}

		public object this[int index] { get { return items[index]; } set { items[index] = value; } }

		public int Add(object value) { items.Add(value); return items.Count - 1; }
		public object Shift() { if (items.Count == 0) return null; object first = items[0]; items.RemoveAt(0); return first; }
		public void RemoveAt(int index) { items.RemoveAt(index); }
		public void Clear() { items.Clear(); }
		public Array Concat(Array other) { Array all = new Array(items.ToArray()); all.items.AddRange(other.items); return all; }
		public void Sort(Comparison<object> comparison) { items.Sort(comparison); }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
		public override string ToString() { return string.Join(",", items); }

		int ICollection.Count { get { return items.Count; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }
		bool IList.IsFixedSize { get { return false; } }
		bool IList.IsReadOnly { get { return false; } }
		bool IList.Contains(object value) { return items.Contains(value); }
		int IList.IndexOf(object value) { return items.IndexOf(value); }
		void IList.Insert(int index, object value) { items.Insert(index, value); }
		void IList.Remove(object value) { items.Remove(value); }
		void ICollection.CopyTo(System.Array array, int index) { ((ICollection)items).CopyTo(array, index); }
	}
}
