using UnityEngine;

/// <summary>
/// having one lives in the world, can be added to a grabbable group, and gets 
/// a visual representation.
/// </summary>
public class CharacterWrapper : AutoSystemData<CharacterWrapper>
{
    public CharacterRepresentation representation;
}

internal static class CharacterWrapperUtils
{
    public static void DestroyWrapper(this CharacterWrapper obj)
    {
        // Assumes a representation exists; both it and the wrapper are destroyed.
        InstantiatorUtils.Destroy(obj.representation.gameObject);
        GameObject.Destroy(obj.gameObject);
    }

    /// <summary>
    /// Creates the wrapper at the given position and immediately gives it a representation of the
    /// given type.
    /// </summary>
    public static CharacterWrapper CreateWrapper(CharacterRepresentationType type, Transform transformParent, Vector3 transformPosition)
    {
        GameObject gameObject = new GameObject("character wrapper");
        gameObject.transform.SetParent(transformParent);
        gameObject.transform.position = transformPosition;
        var wrapper = gameObject.AddComponent<CharacterWrapper>();

        CharacterRepresentationUtils.SetRepresentation(wrapper, type);
        return wrapper;
    }
}
