/*
 * Marks an object for clustering: its 2D transform position, its assigned cluster, and a toggle
 * defaulting to on.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

public class ClusterMember : AutoSystemData<ClusterMember> {
  private Cluster _cluster;
  public Cluster cluster {
    get => _cluster;
    set => _cluster = value;
  }
  public Vector2 position => transform.position;
  public bool doClustering = true;
}
