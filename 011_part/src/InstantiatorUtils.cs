/*
 * Helpers that route creation through an InstantiatorComponent's instantiator and disposal through
 * the owner recorded in an object's InstantiatorReference.
 */
using UnityEngine;

public static class InstantiatorUtils {

    /// <summary>
    /// The link is cleared after disposal; the pooled instantiator sets it again when the object is
    /// next handed out.
    /// </summary>
    public static void Destroy(this GameObject obj) {
        var reference = obj.GetComponent<InstantiatorReference>();
        reference.instantiator.Destroy(obj);

        if (reference) {
            reference.instantiator = null;
        }
    }

    // Generic
    public static void Destroy<T>(T obj) where T : Component {
        Destroy(obj.gameObject);
    }

    /// <summary>
    /// Overloads default to position zero and identity rotation, and both instantiators treat
    /// position and rotation as world values.
    /// </summary>
    public static GameObject Create(this InstantiatorComponent instantiatorComp, Transform parent) {
        return Create(instantiatorComp.instantiator, parent, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Create(this InstantiatorComponent instantiatorComp, Transform parent, Vector3 position) {
        return Create(instantiatorComp.instantiator, parent, position, Quaternion.identity);
    }

    public static GameObject Create(InstantiatorComponent instantiatorComp, Transform parent, Vector3 position, Quaternion rotation) {
        return Create(instantiatorComp.instantiator, parent, position, rotation);
    }

    public static GameObject Create(IInstantiator instantiator, Transform parent, Vector3 position, Quaternion rotation) {
        return instantiator.Create(parent, position, rotation);
    }
}
