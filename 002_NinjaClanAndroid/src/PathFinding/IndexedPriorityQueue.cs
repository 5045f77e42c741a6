/*
 * Keeps node indices in ascending key order, using adjacent swaps, and reads the keys live from
 * the caller's own cost list. insert moves the new last element toward the front past larger keys.
 * pop takes index 0, puts the last element at the front and moves it back past smaller keys.
 */
using System.Collections.Generic;

namespace SyteVik.PathFinding
{
    class IndexedPriorityQueue
    {
		List<float> keys;
		StackList<int> data;

		// keys should be initialized to 0
		public IndexedPriorityQueue(List<float> _keys)
		{
			keys = _keys;
			data = new StackList<int>();
		}

		public void insert(int index)
		{
			data.Push(index);
			reorderUp();
		}

		public int pop()
		{
			int index = data[0];
			data[0] = data[data.Count - 1];
			data.Pop();
			reorderDown();
			return index;
		}

		public void reorderUp()
		{
			for (int i = data.Count - 1; i > 0; i--)
			{
				if (keys[data[i]] < keys[data[i - 1]])
				{
					int tmp = data[i];
					data[i] = data[i - 1];
					data[i - 1] = tmp;
				}
				else
				{
					return;
				}
			}
		}

		public void reorderDown()
		{
			for (int i = 0; i < data.Count - 1; i++)
			{
				if (keys[data[i]] > keys[data[i + 1]])
				{
					int tmp = data[i];
					data[i] = data[i + 1];
					data[i + 1] = tmp;
				}
				else
				{
					return;
				}
			}
		}

		public bool isEmpty()
		{
			return data.Count == 0;
		}
	}
}
