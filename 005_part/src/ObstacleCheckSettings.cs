/*
 * Holds distance and radius values for obstacle checks. ToString prints only the two normalized
 * fields and leaves out maxCheckDistance.
 */
using UnityEngine;

public struct ObstacleCheckSettings {
  public float maxCheckDistance;
  public float normalizedCheckDistance;
  public float obstacleCheckRadiusNormalized;
  
  public override string ToString() {
    return string.Format("{0}: {1},\n", "normalizedCheckDistance", normalizedCheckDistance) + 
      string.Format("{0}: {1}", "obstacleCheckRadiusNormalized", obstacleCheckRadiusNormalized);
  }
}
