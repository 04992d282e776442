using UnityEngine;

namespace Playables.Actions
{
	public static class PaddingUtils
	{
		/// <summary>
		/// The distances from the pivot to the rect's sides: a pivot at (0.25, 0.5) of a 100 x 20 rect
		/// gives left 25, right 75, bottom 10, top 10.
		/// </summary>
		public static Padding GetPaddingFromPivot(Rect rect, Vector2 pivot)
		{
			return new Padding
			{
				left = rect.width * pivot.x,
				right = rect.width * (1f - pivot.x),
				bottom = rect.height * pivot.y,
				top = rect.height * (1f - pivot.y),
			};
		}

		/// <summary>
		/// The padding of an area of that size around its centre: half the size on each side.
		/// </summary>
		public static Padding GetPadding(Vector2 size)
		{
			return GetPaddingFromPivot(new Rect(Vector2.zero, size), new Vector2(0.5f, 0.5f));
		}
	}
}
