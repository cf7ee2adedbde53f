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
		return array[(int)Telretor.Math.Random(0, array.Length - 1)];
	}
}
public static class Array_Shuffle
{
	public static void Shuffle<T>(this T[] array)
	{
		int num = array.Length;
		while (num > 1)
		{
			int num2 = (int)Telretor.Math.Random(0, --num);
			T val = array[num];
			array[num] = array[num2];
			array[num2] = val;
		}
	}
}
