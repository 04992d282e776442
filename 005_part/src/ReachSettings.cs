/*
 * Serializable reach parameters (distance, radius offset and direction), set through private
 * serialized fields and exposed read-only.
 */
using System;
using UnityEngine;

[Serializable]
public struct ReachSettings {
  [SerializeField] private float _reachDistance;
  [SerializeField] private float _reachRadiusOffset;
  [SerializeField] private TargetReachDirection _reachDirection;

  public float reachDistance => _reachDistance;
  public float reachRadiusOffset => _reachRadiusOffset;
  public TargetReachDirection reachDirection => _reachDirection;
}
