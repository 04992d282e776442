// Stand-in for the DebugExtension asset (debug drawing in the editor's scene view), written for
// this project. There is no renderer here, so it draws nothing.
using UnityEngine;

public static class DebugExtension
{
    public static void DebugPoint(Vector3 position, Color color, float scale = 1f, float duration = 0f, bool depthTest = true) { }
    public static void DebugArrow2D(Vector2 position, Vector2 direction, Color color, float scale = 1f, float duration = 0f) { }
    public static void DebugLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    public static void DebugEllipse(Vector3 position, Vector3 up, Color color, Vector2 radii, float duration = 0f) { }
    public static void DebugCircle(this Vector3 position, Vector3 up, Color color, float radius = 1f, float duration = 0f, bool depthTest = true) { }
}
