/*
 * Holds a single static flag, wasAutoResetting, false initially and shared program-wide.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AutoResetStaticState
{
    public static bool wasAutoResetting = false;
}
