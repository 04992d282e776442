using UnityEngine;

/// <summary>
/// Something that can be punched.
/// </summary>
public class Punchable : MonoBehaviour
{
}
