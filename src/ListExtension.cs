using System.Collections.Generic;
using UnityEngine;

public static class ListExtension
{
	/// <summary>
	/// Shuffles the list in place: each place takes a random one of the items not yet placed.
	/// </summary>
	public static void Shuffle<T>(this List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);

			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}
}
