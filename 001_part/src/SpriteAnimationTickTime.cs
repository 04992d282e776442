/*
 * Shared tick length of 1/30 second that turns animation ticks into seconds.
 */
using UnityEngine;

public static class SpriteAnimationTickTime
{
    public static float deltaTime = 1f / 30f;
}
