/*
 * On each instance update, fills the main cluster's member list in the sibling ClusterCollection
 * with the ClusterMember components found on this object and its children.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

public class ChildrenToClusterCollection : AutoSystemData<ChildrenToClusterCollection> { 
  public class Sys : SimpleSystem<ChildrenToClusterCollection> {
    protected override void OnUpdateInstance(ChildrenToClusterCollection obj) {
      var clusterCollection = obj.GetComponent<ClusterCollection>();
      obj.GetComponentsInChildren<ClusterMember>(clusterCollection.mainCluster.members);
    }
  }
}
