/*
 * Two camera tilt options, Flat or Tilted; Flat is the zero default.
 */
using UnityEngine;

public enum CameraTilt
{
    Flat,
    Tilted,
}
