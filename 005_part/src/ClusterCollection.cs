/*
 * Holds one main cluster plus a list of further clusters for an object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

public class ClusterCollection : AutoSystemData<ClusterCollection> { 
  public Cluster mainCluster;
  public List<Cluster> clusters = new List<Cluster>();
}
