// Stand-in for Cocos2D-XNA's CCRawList<T>: a list that may be changed while it is walked.
using System.Collections;
using System.Collections.Generic;

namespace Cocos2D
{
	public class CCRawList<T> : IEnumerable<T>
	{
		private readonly List<T> MyItems = new List<T>();

		public int Count { get { return MyItems.Count; } }
		public T this[int index] { get { return MyItems[index]; } set { MyItems[index] = value; } }

		public void Add(T item) { MyItems.Add(item); }
		public void Insert(int index, T item) { MyItems.Insert(index, item); }
		public bool Remove(T item) { return MyItems.Remove(item); }
		public void RemoveAt(int index) { MyItems.RemoveAt(index); }
		public int IndexOf(T item) { return MyItems.IndexOf(item); }
		public bool Contains(T item) { return MyItems.Contains(item); }
		public void Clear() { MyItems.Clear(); }
		public T[] ToArray() { return MyItems.ToArray(); }
		// Walks by index on the live list: no exception when the list changes meanwhile.
		public IEnumerator<T> GetEnumerator()
		{
			for (int i = 0; i < MyItems.Count; i++)
			{
				yield return MyItems[i];
			}
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
