using System.Collections.Generic;

namespace SyteVik.PathFinding
{
	/// <summary>
	/// A list used as a stack: Push adds at the end, Pop removes and returns the last item.
	/// </summary>
	public class StackList<T> : List<T>
	{
		public void Push(T item)
		{
			Add(item);
		}

		public T Pop()
		{
			T item = this[Count - 1];
			RemoveAt(Count - 1);
			return item;
		}
	}
}
