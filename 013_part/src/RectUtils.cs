/*
 * Static helpers that grow, merge, clamp, scale and map Unity Rect values in place through ref and
 * ref-extension parameters. RotatedRect keeps its rectangle in local space and maps to world space
 * through a matrix built from origin and a z rotation in degrees. Its overloads here forward to
 * the Rect versions, first moving any world point into local space with the inverse matrix.
 */
using System;
using UnityEngine;

public static class RectUtils
{
	public static void Expand(ref RotatedRect rect, float expand)
	{
		// Grows the local rectangle, so after rotation it grows along the rotated axes rather than
		// the world axes.
		Expand(ref rect.rectangle, expand);
	}

	public static void Expand(ref Rect rect, float expand)
	{
		rect.xMax += expand;
		rect.yMax += expand;
		rect.xMin -= expand;
		rect.yMin -= expand;
	}

	public static void Expand(this ref Rect rect, Vector2 expand)
	{
		rect.xMax += expand.x;
		rect.yMax += expand.y;
		rect.xMin -= expand.x;
		rect.yMin -= expand.y;
	}

	public static void Expand(this ref Rect rect, Padding expand)
	{
		rect.xMax += expand.right;
		// Bottom lowers yMin and top raises yMax, so y is treated as increasing upward.
		rect.yMin -= expand.bottom;
		rect.xMin -= expand.left;
		rect.yMax += expand.top;
	}

	public static void EncapsulateRect(this ref Rect rect, Rect rect2)
	{
		rect.xMin = Mathf.Min(rect.xMin, rect2.xMin);
		rect.xMax = Mathf.Max(rect.xMax, rect2.xMax);
		rect.yMin = Mathf.Min(rect.yMin, rect2.yMin);
		rect.yMax = Mathf.Max(rect.yMax, rect2.yMax);
	}

	public static void EncapsulatePoint(ref RotatedRect rect, Vector2 point)
	{
		// The point is taken into local space before merging, which keeps the rectangle aligned to
		// the rotated frame.
		point = rect.transformInverse.MultiplyPoint(point);
		EncapsulatePoint(ref rect.rectangle, point);
	}

	public static void EncapsulatePoint(ref Rect rect, Vector2 point)
	{
		rect.xMin = Mathf.Min(rect.xMin, point.x);
		rect.xMax = Mathf.Max(rect.xMax, point.x);
		rect.yMin = Mathf.Min(rect.yMin, point.y);
		rect.yMax = Mathf.Max(rect.yMax, point.y);
	}

	public static Rect KeepInside(Rect insideRect, Rect outsideRect)
	{
		if (insideRect.width < outsideRect.width)
		{
			// The first clamp keeps the left edge from going past the outer one. The second slides
			// the rect back from the right edge. Example: outer 0..10, inner width 4 at x 8
			// becomes xMax 12, then min(10,12)-4 gives x 6.
			insideRect.x = Mathf.Max(outsideRect.x, insideRect.x);
			insideRect.x = Mathf.Min(outsideRect.xMax, insideRect.xMax) - insideRect.width;
		}
		else
		{
			// An inner rect as wide as or wider than the outer one is matched to it exactly.
			insideRect.width = outsideRect.width;
			insideRect.x = outsideRect.x;
		}

		if (insideRect.height < outsideRect.height)
		{
			insideRect.y = Mathf.Max(outsideRect.y, insideRect.y);
			insideRect.y = Mathf.Min(outsideRect.yMax, insideRect.yMax) - insideRect.height;
		}
		else
		{
			insideRect.height = outsideRect.height;
			insideRect.y = outsideRect.y;
		}

		return insideRect;
	}

	public static void ScaleAroundCenter(this ref Rect rect, float scale)
	{
		ScaleAroundCenter(ref rect, new Vector2(scale, scale));
	}

	public static void ScaleAroundCenter(this ref Rect rect, Vector3 scale)
	{
		// Example: width 4 centred at 5 with scale 2 gives width 8 starting at 1.
		var newWidth = rect.width * scale.x;
		var newHeight = rect.height * scale.y;
		rect.Set(rect.center.x - newWidth / 2, rect.center.y - newHeight / 2, newWidth, newHeight);
	}

	public static Rect GetRect(this Bounds bounds)
	{
		// The z extent of the Bounds is dropped.
		return Rect.MinMaxRect(bounds.min.x, bounds.min.y, bounds.max.x, bounds.max.y);
	}

	public static Rect AroundPoint(Vector2 point, float padding = 0)
	{
		return Rect.MinMaxRect(point.x - padding, point.y - padding, point.x+padding, point.y+padding );
	}
	
	public static Rect AroundPoint(Vector2 point, Padding padding)
	{
		return Rect.MinMaxRect(point.x - padding.left, point.y - padding.bottom, point.x + padding.right, point.y+padding.top );
	}

	public static Rect GetNormalizedPartUnclamped(this Rect rect, Rect normalizedPart)
	{
		// Example: rect (10,20,100,50) with part min (0.5,0), max (1,1) gives x 60..110, y 20..70;
		// values outside 0..1 extrapolate.
		Vector2 pointMin = NormalizedToPointUnclamped(rect, normalizedPart.min);
		Vector2 pointMax = NormalizedToPointUnclamped(rect, normalizedPart.max);

		return Rect.MinMaxRect(pointMin.x, pointMin.y, pointMax.x, pointMax.y);
	}


	public static Vector2 NormalizedToPointUnclamped(Rect rectangle, Vector2 normalizedRectCoordinates)
	{
		return new Vector2(Mathf.LerpUnclamped(rectangle.x, rectangle.xMax, normalizedRectCoordinates.x),
			Mathf.LerpUnclamped(rectangle.y, rectangle.yMax, normalizedRectCoordinates.y));
	}

	public static Vector3 NormalizedToPointUnclamped(Rect rectangle, Vector3 point)
	{
		// Only x and y are used, and the result has z 0.
		return new Vector2(Mathf.LerpUnclamped(rectangle.x, rectangle.xMax, point.x),
			Mathf.LerpUnclamped(rectangle.y, rectangle.yMax, point.y));
	}
}

[Serializable]
public struct RotatedRect
{
	public Rect rectangle;
	public Vector2 origin;
	public float rotation;

	/// <summary>
	/// Uses the unrotated size around the world centre.
	/// </summary>
	public Rect boundsRect => new Rect(center - rectangle.size / 2, rectangle.size);

	public Vector2 center => transform.MultiplyPoint(rectangle.center);

	/// <summary>
	/// The inverse below recomputes this matrix on each access.
	/// </summary>
	public Matrix4x4 transform => Matrix4x4.TRS(origin, Quaternion.Euler(0, 0, rotation), Vector3.one);

	public Matrix4x4 transformInverse => transform.inverse;
}

[Serializable]
public struct Circle
{
	public Vector2 center;
	public float radius;
}
