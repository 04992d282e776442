/*
 * Rebuilds a ClusterCollection's clusters each update by joining each mainCluster member to every
 * cluster holding a member within settings.dist, then stamps each member with its cluster and
 * computes each cluster's average position. Clusters merged away are cleared and pooled for reuse.
 */
using UnityEngine;
using System.Collections.Generic;


public class GenerateClustersSystem : SimpleSystem<ClusterCollection>
{
	/// <summary>
	/// Scratch list, refilled per member, of clusters that member can reach.
	/// </summary>
	private List<Cluster> attainableClusters = new List<Cluster>();
	private List<Cluster> reusableClusters = new List<Cluster>();

	protected override void OnUpdateInstance(ClusterCollection clusterCollection)
	{
		ClusterCollection cc = clusterCollection;
		ClusterSettings settings = clusterCollection.GetComponent<ClusterSettings>();
		List<Cluster> clusters = cc.clusters;
		Cluster mainCluster = cc.mainCluster;
		clusters.Clear();
		attainableClusters.Clear();
		// Example with dist 2: members at (0,0), (1,0) and (5,0) form two clusters, as (5,0) is at
		// least 4 away from both others.
		float distSqr = settings.dist * settings.dist;
		for (int i = 0; i < mainCluster.members.Count; ++i)
		{
			attainableClusters.Clear();
			// Walks backward so RemoveAt does not skip the next cluster.
			for (int j = clusters.Count - 1; j >= 0; --j)
			{
				//Check if this is close enough to the cluster
				if (IsPointReachable(clusters[j], mainCluster.members[i], distSqr))
				{
					attainableClusters.Add(clusters[j]);
					clusters.RemoveAt(j);
				}
			}
			// Merge cluster if more than one cluster is attainable
			if (attainableClusters.Count > 0)
			{
				// All reachable clusters fold into the first, which is re-added at the end of the
				// list.
				for (int j = 1; j < attainableClusters.Count; ++j)
				{
					Cluster cluster = attainableClusters[j];
					attainableClusters[0].members.AddRange(cluster.members);
					reusableClusters.Add(cluster);
					cluster.members.Clear();
				}
				//Add member to  merged cluster
				attainableClusters[0].members.Add(mainCluster.members[i]);
				clusters.Add(attainableClusters[0]);
			}
			else
			{
				Cluster cluster;
				//Reuse cluster if any available
				if (reusableClusters.Count > 0)
				{
					cluster = reusableClusters[reusableClusters.Count - 1];
					reusableClusters.RemoveAt(reusableClusters.Count - 1);
				}
				else
				{
					cluster = new Cluster();
				}
				cluster.members.Add(mainCluster.members[i]);
				clusters.Add(cluster);
			}
		}
		//Tell all members about the cluster
		for (int i = 0; i < clusters.Count; ++i)
		{
			Cluster c = clusters[i];
			for (int j = 0; j < c.members.Count; ++j)
			{
				c.members[j].cluster = c;
			}
		}
		//Get center for clusters
		for (int i = 0; i < clusters.Count; ++i)
		{
			Cluster c = clusters[i];
			c.center = GetCenter(c);
		}
	}

	private static Vector2 GetCenter(Cluster cluster)
	{
		//Average Position
		Vector2 center = Vector2.zero;
		for (int i = 0; i < cluster.members.Count; ++i)
		{
			center += cluster.members[i].position;
		}
		// Every cluster holds at least one member, so the count is never zero here.
		center /= cluster.members.Count;
		return center;
	}

	private static bool IsPointReachable(Cluster cluster, ClusterMember pMember, float distSqr)
	{
		// A member with doClustering false reaches no cluster and ends up alone in a new one.
		if (!pMember.doClustering) return false;
		for (int k = 0; k < cluster.members.Count; ++k)
		{
			ClusterMember cMember = cluster.members[k];
			if (cMember.doClustering)
			{
				if ((cMember.position - pMember.position).sqrMagnitude < distSqr)
				{
					return true;
				}
			}
		}
		return false;
	}
}
