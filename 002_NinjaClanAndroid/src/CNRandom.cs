/*
 * Generates pseudo-random integers in [0, MAX) from a 55-entry lagged subtractive state. The
 * constructor spreads the seed through the table and discards the first 165 outputs.
 */
#region Using Directives

using System;

#endregion

namespace SyteVik
{
	public class CNRandom
	{
		private int[] state;
		private int pos;
		private int seedref;
		public static int MAX = int.MaxValue;
		private int mod(int n)
		{
			// Maps any int into [0, MAX), working in long; for example, -5 becomes MAX - 5.
			return (int)((((long)n % MAX) + MAX) % MAX);
		}
		
		public CNRandom() : this(Environment.TickCount)
		{
		}

		public CNRandom(int seed)
		{
			seedref = seed;
			state = new int[55];

			int[] arr = new int[55];
			arr[0] = mod(seed);
			arr[1] = 1;
			for (int i = 2; i < 55; i++)
			{
				arr[i] = mod(arr[i - 2] - arr[i - 1]);
			}

			for (int i = 0; i < 55; i++)
			{
				// Because 34 and 55 share no factor, each arr entry lands in exactly one state
				// slot.
				state[i] = arr[(34 * (i + 1)) % 55];
			}
			pos = 54;
			for (int i = 55; i < 220; i++) Next();
		}

		public int Next()
		{
			// Subtracts the value 31 slots further on from the oldest slot, then overwrites that
			// oldest slot with the result.
			int value = mod(state[(pos + 1) % 55] - state[(pos + 32) % 55]);
			pos = (pos + 1) % 55;
			state[pos] = value;
			return value;
		}

		public double NextDouble()
		{
			// Gives a value in [0, 1).
			return (double)Next() / MAX;
		}
	}
}
