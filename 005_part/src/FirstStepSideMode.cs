/*
 * Two ways to pick the first step side: Random or TinyStep.
 */
using System;
using UnityEngine;

public enum FirstStepSideMode
{
    Random,
    TinyStep,
}
