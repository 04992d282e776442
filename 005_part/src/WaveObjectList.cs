/*
 * Holds a list of game objects for other code to read.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaveObjectList : AutoSystemData<WaveObjectList>
{
  public List<GameObject> targetObjects;
}
