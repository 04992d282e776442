/*
 * GetObjectOrReference follows GameObjectReference components from object to target until it
 * reaches an object without one, and returns null for a null start.
 */
using UnityEngine;

public class GameObjectReference : AutoSystemData<GameObjectReference>
{
  public GameObject targetObject;
}

static class GameObjectReferenceUtils
{
  public static GameObject GetObjectOrReference(this GameObject obj)
  {
    if (obj == null)
    {
      return null;
    }

    var gameObjectReference = obj.GetComponent<GameObjectReference>();

    if (gameObjectReference)
    {
      // Recursion resolves a chain of references to its last object.
      return GetObjectOrReference(gameObjectReference.targetObject);
    }

    return obj;
  }
}
