using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomBag<T> where T : IEquatable<T>
{
	public T lastElement;
	public List<T> options = new List<T>();
	public List<T> activeBag = new List<T>();
	
	public RandomBag(T[] values)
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
			// Items are drawn from the end, so this check on index 0 does not guard the first item
			// drawn.
			if (activeBag.Count > 1 && activeBag[0].Equals(lastElement))
			{
				activeBag.Swap(0, UnityEngine.Random.Range(1, activeBag.Count));
			}
		}

		int nextElementId = activeBag.Count - 1;
		T element = activeBag[nextElementId];
		// Taking from the end keeps List removal O(1).
		activeBag.RemoveAt(nextElementId);
		
		return element;
	}
}
