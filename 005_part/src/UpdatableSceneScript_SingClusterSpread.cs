/*
 * Spreads singing through clusters on each update: in every cluster of the target's
 * ClusterCollection, the first singing member found supplies its pitch, and each silent member is
 * switched to singing at that pitch. Members already singing keep their own pitch.
 */
using UnityEngine;

public class UpdatableSceneScript_SingClusterSpread : UpdatableSceneScript
{
    public GameObject targetObject;

    public override void OnUpdate()
    {
        base.OnUpdate();

        var c = targetObject.GetComponent<ClusterCollection>();
        for (int i = 0; i < c.clusters.Count; i++)
        {
            var cluster = c.clusters[i];

            bool isSinging = false;
            TonePitch tonePitch = default;
            for (int j = 0; j < cluster.members.Count; j++)
            {
                var member = cluster.members[j];
                if (member.GetComponent<Singer>().isSinging)
                {
                    tonePitch = member.GetComponent<Singer>().tonePitch;
                    isSinging = true;
                    // Stops at the first singer, so that member's pitch is the one spread.
                    break;
                }
            }

            // Clusters with no singing member, or no members at all, stay unchanged.
            if (isSinging)
            {
                for (int j = 0; j < cluster.members.Count; j++)
                {
                    var member = cluster.members[j];
                    if (!member.GetComponent<Singer>().isSinging)
                    {
                        member.GetComponent<Singer>().isSinging = true;
                        member.GetComponent<Singer>().tonePitch = tonePitch;
                    }
                }
            }
        }
    }
}
