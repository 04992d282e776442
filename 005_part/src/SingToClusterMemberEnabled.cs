/*
 * Each update lets only members whose Singer is singing join clusters, by copying isSinging into
 * doClustering for every member of the main cluster.
 */
using UnityEngine;

public class SingToClusterMemberEnabled : AutoSystemData<SingToClusterMemberEnabled>
{
	public class Sys : SimpleSystem<SingToClusterMemberEnabled>
	{
		protected override void OnUpdateInstance(SingToClusterMemberEnabled obj)
		{
			ClusterCollection clusterCollection = obj.GetComponent<ClusterCollection>();
			for (int j = 0; j < clusterCollection.mainCluster.members.Count; ++j)
			{
				clusterCollection.mainCluster.members[j].doClustering =
					clusterCollection.mainCluster.members[j].GetComponent<Singer>().isSinging;
			}
		}
	}
}
