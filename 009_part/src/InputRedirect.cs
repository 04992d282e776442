/*
 * Holds one target object reference and has no logic of its own.
 */
using UnityEngine;

public class InputRedirect : MonoBehaviour {
    public GameObject target;
}
