/*
 * Shuffles arrays in place by repeated random swaps of two positions.
 */
using System;

namespace QuariLix.Collections
{
	public static class ShufflingHelper
	{
		public static void SwapElements<T>(T[] array, int index1, int index2)
		{
			// Equal indices need no swap, so they return before the range checks.
			if (index1 == index2)
			{
				return;
			}
			if (index1 < 0 || index1 >= array.Length)
			{
				throw new ArgumentOutOfRangeException("index1");
			}
			if (index2 < 0 || index2 >= array.Length)
			{
				throw new ArgumentOutOfRangeException("index2");
			}
			T temp = array[index1];
			array[index1] = array[index2];
			array[index2] = temp;
		}

		public static void ShuffleArray<T>(T[] array, Random r, int numberOfShuffles = -1)
		{
			// A negative count means one swap per element, e.g. 5 swaps for length 5.
			if (numberOfShuffles < 0)
			{
				numberOfShuffles = array.Length;
			}
			for (int i = 0; i < numberOfShuffles; i++)
			{
				// Both positions are drawn independently and may coincide, making that step a
				// no-op.
				int index1 = r.Next(array.Length);
				int index2 = r.Next(array.Length);
				SwapElements(array, index1, index2);
			}
		}
	}
}
