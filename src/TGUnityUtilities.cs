/*
 * Returns a random integer from min to max, both bounds included.
 */
using UnityEngine;
using System;

public class TGUnityUtilities : MonoBehaviour
{
	// Calculate random number
	public static int RandomNumber(int min, int max)
	{
		int number = min;
		while(true)
		{
			number = UnityEngine.Random.Range(min, max+1);
			if(number <= max) { break; }
		}
		return number;
	}
}
