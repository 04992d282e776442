/*
 * Empty marker component with no fields of its own.
 */
using UnityEngine;

public class DebugOutput : AutoSystemData<DebugOutput>
{
}
