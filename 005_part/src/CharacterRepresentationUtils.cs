/*
 * Swaps a wrapper's visual representation for a fresh instance of the requested type. The instance
 * is made by the CharacterManager's instantiator for that type, parented under the wrapper, and
 * linked to the wrapper in both directions.
 */
using UnityEngine;
public static class CharacterRepresentationUtils
{
    public static void SetRepresentation(this CharacterWrapper wrapper, CharacterRepresentationType type)
    {
        var transformPos = wrapper.transform.position;
        var transformRot = wrapper.transform.rotation;

        // Take the old representation's pose before destroying it, so the swap keeps the character
        // where it was shown.
        if (wrapper.representation)
        {
            transformPos = wrapper.representation.transform.position;
            transformRot = wrapper.representation.transform.rotation;

            InstantiatorUtils.Destroy(wrapper.representation.gameObject);
            wrapper.representation = null;
        }

        var instantiator = CharacterManagerUtils.GetInstantiator(FirstInstance<CharacterManager>.Object, type).GetComponent<InstantiatorComponent>();
        var instance = InstantiatorUtils.Create(instantiator, wrapper.transform, transformPos, transformRot);

        var rep = instance.GetComponent<CharacterRepresentation>();
        if (rep == null)
        {
            rep = instance.AddComponent<CharacterRepresentation>();
        }
        rep.type = type;
        rep.wrapper = wrapper;
        wrapper.representation = rep;
    }
}
