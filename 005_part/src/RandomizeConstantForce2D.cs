/*
 * On Awake, adds a random offset within ±maxForce per axis to the ConstantForce2D's force and
 * replaces its torque with a value within ±maxTorque.
 */
using System;
using UnityEngine;

public class RandomizeConstantForce2D : MonoBehaviour {
    public Vector2 maxForce;
    public float maxTorque;

    private void Awake() {
        var constantForce2D = GetComponent<ConstantForce2D>();
        constantForce2D.force += new Vector2(UnityEngine.Random.Range(-maxForce.x, maxForce.x),
                                             UnityEngine.Random.Range(-maxForce.y, maxForce.y));
        constantForce2D.torque = UnityEngine.Random.Range(-maxTorque, maxTorque);
    }
}
