/*
 * A serializable group of cluster members with a shared center point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

[Serializable]
public class Cluster {
  public Vector2 center;
  public List<ClusterMember> members = new List<ClusterMember>();
}
