/*
 * Shuffles copies of string or integer lists by sorting each element on a random key, drawn from
 * one generator shared by both methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;

static class RandomListTool
{
	static Random _random;

	static RandomListTool()
	{
		// The seed is only the millisecond part of the current time, a value from 0 to 999.
		_random = new Random(DateTime.Now.Millisecond);
	}

	public static List<string> RandomizeStrings(List<string> arr)
	{
		// The copy leaves the caller's list unchanged.
		List<string> list = new List<string>(arr);

		return list.OrderBy(item => _random.Next()).ToList();
	}

	public static List<int> RandomizeIntegers(List<int> arr)
	{
		List<int> list = new List<int>(arr);

		return list.OrderBy(item => _random.Next()).ToList();
	}
}
