/*
 * Lets a generator read its rectangle from another GameObject instead of its own.
 */
using UnityEngine;

public class RectangleReference : MonoBehaviour
{
    public GameObject rectangleObject;
}
