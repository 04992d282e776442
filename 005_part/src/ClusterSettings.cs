/*
 * Holds one distance value used as a clustering setting.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

public class ClusterSettings : AutoSystemData<ClusterSettings> {
  public float dist;
}
