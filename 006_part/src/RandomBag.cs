using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomBag<T> where T : IEquatable<T>
{
	public T lastElement;
	public List<T> options = new List<T>();
	public List<T> activeBag = new List<T>();
	
	public RandomBag(params T[] values)
	{
		options.AddRange(values);
	}
	
	public T GetNext()
	{
		if (options.Count == 0)
		{
			throw new UnityException("Can't get value from empty random bag");
		}

		if (activeBag.Count == 0)
		{
			activeBag.AddRangeNonAlloc(options);
			activeBag.Shuffle();
			// Items are drawn from the end, so the new round does not start with the item that
			// ended the last one.
			if (activeBag.Count > 1 && activeBag[activeBag.Count - 1].Equals(lastElement))
			{
				activeBag.Swap(activeBag.Count - 1, UnityEngine.Random.Range(0, activeBag.Count - 1));
			}
		}

		int nextElementId = activeBag.Count - 1;
		T element = activeBag[nextElementId];
		// Taking from the end keeps List removal O(1).
		activeBag.RemoveAt(nextElementId);
		lastElement = element;
		
		return element;
	}
}
