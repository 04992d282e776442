/*
 * Wobbles the object around its starting local position with Perlin noise per axis, using random
 * per-object offsets so copies move out of step.
 */
using UnityEngine;

public class NoiseMovement : MonoBehaviour {
    public float noiseSpeed = 2f;
    public float noiseAmplitude = 0.1f;

    private Vector3 startPos;
    private Vector2 offset;

    private void Awake() {
        offset.x = Random.Range(0f, 9999f);
        offset.y = Random.Range(0f, 9999f);
        startPos = transform.localPosition;
    }

    private void OnEnable() {
        // Applies the offset immediately instead of waiting for the next Update.
        Update();
    }

    private void OnDisable() {
        transform.localPosition = Vector2.zero;
    }

    private void Update() {
        // PerlinNoise gives roughly 0 to 1; subtracting 0.5 centres it, so amplitude 0.1 keeps the
        // offset near ±0.05.
        var newOffset = new Vector3(Mathf.PerlinNoise((Time.time + offset.x) * noiseSpeed, 0) - 0.5f,
                                    Mathf.PerlinNoise(0, (Time.time + offset.y) * noiseSpeed) - 0.5f, 0.0f) * noiseAmplitude;

        transform.localPosition = startPos + newOffset;
    }
}
