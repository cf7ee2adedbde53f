/*
 * Extension methods for arrays: picking a random element, and shuffling in place by swapping from
 * the end with indices drawn from Telretor.Math.Random.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using DG.Tweening;
using Telretor;
public static class Array_Random
{
	public static T Random<T>(this T[] array)
	{
		return array[Telretor.Math.Random(0, array.Length - 1)];
	}
}
public static class Array_Shuffle
{
	public static void Shuffle<T>(this T[] array)
	{
		int n = array.Length;
		// Each pass shrinks n first, then swaps slot n with an index drawn between 0 and n, so
		// slots already passed are never touched again.
		while (n > 1)
		{
			int k = Telretor.Math.Random(0, --n);
			T val = array[n];
			array[n] = array[k];
			array[k] = val;
		}
	}
}
