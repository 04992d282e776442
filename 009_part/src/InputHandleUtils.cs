/*
 * Maps a hit collider to the object that input targets: the attached Rigidbody2D's GameObject if
 * one exists, otherwise the collider's own object. An InputRedirect on that object replaces it
 * with its target.
 */
using UnityEngine;

public static class InputHandleUtils {

    public static GameObject GetInputObject(Collider2D collider) {
        GameObject pointerObj;
        if (collider.attachedRigidbody) {
            pointerObj = collider.attachedRigidbody.gameObject;
        }
        else {
            pointerObj = collider.gameObject;
        }

        var redirect = pointerObj.GetComponent<InputRedirect>();
        if (redirect) {
            return redirect.target;
        }

        return pointerObj;
    }
}
