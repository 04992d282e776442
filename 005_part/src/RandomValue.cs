/*
 * Gives each object a random value between 0 and 1 once, on Awake.
 */
using UnityEngine;

public class RandomValue : MonoBehaviour {
    public float value;

    private void Awake() {
        value = Random.value;
    }
}
