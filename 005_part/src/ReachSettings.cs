using System;
using UnityEngine;

[Serializable]
public struct ReachSettings {
  private float _reachDistance;
  private float _reachRadiusOffset;
  private TargetReachDirection _reachDirection;

  public float reachDistance => _reachDistance;
  public float reachRadiusOffset => _reachRadiusOffset;
  public TargetReachDirection reachDirection => _reachDirection;
}
