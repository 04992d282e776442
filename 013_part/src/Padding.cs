using System;

/// <summary>
/// Margins on each side of a rectangle.
/// </summary>
[Serializable]
public struct Padding
{
	public float left;
	public float right;
	public float top;
	public float bottom;

	public static Padding zero => new Padding();

	/// <summary>
	/// Scales each side by the same side of the other padding.
	/// </summary>
	public static Padding operator *(Padding a, Padding b)
	{
		return new Padding { left = a.left * b.left, right = a.right * b.right, top = a.top * b.top, bottom = a.bottom * b.bottom };
	}
}
