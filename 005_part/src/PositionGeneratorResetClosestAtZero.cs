/*
 * This is a marker whose presence moves the position nearest the origin onto the origin.
 */
using UnityEngine;


public class PositionGeneratorResetClosestAtZero : AutoSystemData<PositionGeneratorResetClosestAtZero>
{
}
