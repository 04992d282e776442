/*
 * Holds the hole an object is currently tied to; SimpleHoleSelector writes it and the hole-state
 * systems read it.
 */
using UnityEngine;

public class SimpleHoleReference : AutoSystemData<SimpleHoleReference>
{
    public GameObject holeObject;
}
