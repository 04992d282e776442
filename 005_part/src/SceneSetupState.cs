/*
 * Setup phases; RestoringState is an alias of SetupNeeded, so both equal zero.
 */
using UnityEngine;

public enum SceneSetupState
{
    SetupNeeded,
    RestoringState = SetupNeeded,
    SettingUp,
    SetupFinished,
}
