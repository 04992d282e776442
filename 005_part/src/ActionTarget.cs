/*
 * Names the object a wave action aims at; without one, no wave launches.
 */
using UnityEngine;

public class ActionTarget : AutoSystemData<ActionTarget>
{
  public GameObject targetObject;
}
