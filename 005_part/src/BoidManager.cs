using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A comparer on Vector2 for sorting along a desired orientation.
/// </summary>
public class CompareAlongDirection : IComparer<Vector2>, IComparer<Component>, IComparer<GameObject>
{
    /// <summary>
    /// The sorting direction.
    /// </summary>
    public Vector2 direction;

    /// <summary>
    /// If true, results are inverted.
    /// </summary>
    public bool invert;
    /// <summary>
    /// Components are compared by the position of their GameObject.
    /// </summary>
    public int Compare(Component x, Component y)
    {
        return Compare(x.gameObject, y.gameObject);
    }

    /// <summary>
    /// Orders points by their projection onto direction, so a zero direction makes every pair
    /// equal.
    /// </summary>
    public int Compare(Vector2 x, Vector2 y)
    {
        // The arguments are cast to Vector3 so that Vector3.Dot can be called.
        var dot1 = Vector3.Dot(x, direction); //We need the Vector3 cast here!
        var dot2 = Vector3.Dot(y, direction);

        int result = dot1.CompareTo(dot2);
        if (invert)
        {
            // Negating the result gives descending order along the direction.
            result = -result;
        }

        return result;
    }

    public int Compare(GameObject x, GameObject y)
    {
        // The z component is dropped when the position is converted to Vector2.
        return Compare(x.transform.position, y.transform.position);
    }
}

/// <summary>
/// Compares objects by distance to a given point.
/// </summary>
public class CompareDistanceToReferencePoint : IComparer<Vector2>, IComparer<Component>, IComparer<GameObject>
{
    /// <summary>
    /// The predefined reference point.
    /// </summary>
    public Vector2 referencePoint = Vector2.zero;

    /// <summary>
    /// If true, inverts the results.
    /// </summary>
    public bool invert;

    public int Compare(GameObject x, GameObject y)
    {
        return Compare(x.transform.position, y.transform.position);
    }

    public int Compare(Component x, Component y)
    {
        return Compare(x.gameObject, y.gameObject);
    }

    /// <summary>
    /// Squared distances give the same order as real distances without a square root.
    /// </summary>
    public int Compare(Vector2 x, Vector2 y)
    {
        var sqrDist1 = (x - referencePoint).sqrMagnitude;
        var sqrDist2 = (y - referencePoint).sqrMagnitude;

        int result = sqrDist1.CompareTo(sqrDist2);
        if (invert)
        {
            result = -result;
        }

        return result;
    }
}
