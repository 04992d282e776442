/*
 * Each frame, for every cluster with more than one member, this builds pressure on members that
 * sit deep inside the cluster. The inner zone is the cluster's spread beyond diveRadius. Pressure
 * on an inner member rises faster the closer it is to the center. A member that leaves the zone
 * loses all its pressure. When pressure reaches 1, the member's SwimCharacterState target becomes
 * PrepareForDivingUp and it is moved up one level in the hierarchy.
 */
using UnityEngine;

public class CenterOfClusterDiveSettings : AutoSystemData<CenterOfClusterDiveSettings>
{
    public float diveRadius = 10f;
    public float pressureIncreaseSpeed = 10f;
}

public class DiveAtCenterOfCluster : AutoSystemData<DiveAtCenterOfCluster>
{
}

public class DiveAtCenterOfClusterSystem_Update : SimpleSystem<DiveAtCenterOfCluster>
{
    /// <summary>
    /// A single comparer is shared across all clusters and frames, and its referencePoint is
    /// overwritten per cluster before sorting.
    /// </summary>
    private static CompareDistanceToReferencePoint comparer = new CompareDistanceToReferencePoint();

    protected override void OnUpdateInstance(DiveAtCenterOfCluster obj)
    {
        var clusterCollection = obj.GetComponent<ClusterCollection>();
        var settings = obj.GetComponent<CenterOfClusterDiveSettings>();

        for (int j = 0; j < clusterCollection.clusters.Count; j++)
        {
            var cluster = clusterCollection.clusters[j];
            // A cluster with one member or none is skipped, so its members' pressure is left as it
            // was.
            if (cluster.members.Count > 1)
            {
                comparer.referencePoint = cluster.center;
                                
                cluster.members.Sort((member, m2) =>
                {
                    var vec1 = member.position - comparer.referencePoint;
                    var vec2 = m2.position - comparer.referencePoint;
                    return comparer.Compare(vec1, vec2);
                });
                
                // After the sort, the last member is taken as the furthest from the center.
                float furthestDist = (cluster.members[cluster.members.Count-1].position - cluster.center).magnitude;
                // For example, furthestDist 14 and diveRadius 10 give movedDistance 4 and diveDist
                // 16, so only members closer than 4 units to the center gain pressure. A spread of
                // 10 or less gives 0, and every member is reset.
                float movedDistance = Mathf.Max(0, furthestDist - settings.diveRadius);
                // The value is squared so it can be compared against sqrMagnitude without taking a
                // root for every member.
                float diveDist = movedDistance*movedDistance;

                for (int k = 0; k < cluster.members.Count; k++)
                {
                    var member = cluster.members[k];
                    var sqrDist = (member.position - cluster.center).sqrMagnitude;

                    var swimCharacter = member.GetComponent<SwimCharacterPhysics>();

                    if (sqrDist < diveDist)
                    {
                        var dist = Mathf.Sqrt(sqrDist);
                        // The increment is pressureIncreaseSpeed / distance per second. With speed
                        // 10, a member 2 units out gains 5 per second and reaches 1 in 0.2
                        // seconds.
                        swimCharacter.pressure += (settings.pressureIncreaseSpeed / dist)*Time.deltaTime;

                        if (swimCharacter.pressure >= 1f)
                        {
                            member.GetComponent<SwimCharacterState>().targetState =
                                SwimCharacterState.State.PrepareForDivingUp;

                            // The member is reparented to its grandparent, which takes it out of
                            // its current parent's children.
                            member.transform.SetParent(member.transform.parent.parent);
                        }
                    }
                    else
                    {
                        // Pressure only builds while a member stays inside on consecutive frames.
                        swimCharacter.pressure = 0f;
                    }
                }
            }
        }
    }
 }
