using System;
using System.Collections.Generic;

// Helper class to abstract "Comparison<T> in a way that works like "IComparer<T>" does.
// Instead of "new comparer()" call "Comparer.Create(comp)".
public static class Comparer
{
	public static Comparer<T> Create<T>(Comparison<T> comparison)
	{
		// Rejects a null comparison when the comparer is created rather than on its first Compare.
		return comparison != null ?
			new ComparisonComparer<T>(comparison) :
			throw new ArgumentNullException("comparison");
	}

	private sealed class ComparisonComparer<T> : Comparer<T>
	{
		private readonly Comparison<T> comparison;

		public ComparisonComparer(Comparison<T> comparison)
		{
			this.comparison = comparison;
		}

		public override int Compare(T x, T y)
		{
			return comparison(x, y);
		}
	}
}
