/*
 * Stores a 2D acceleration that the integration system adds to velocity, then zeroes.
 */
using UnityEngine;

public class Acceleration2D : AutoSystemData<Acceleration2D> {
    public Vector2 acceleration;
}
