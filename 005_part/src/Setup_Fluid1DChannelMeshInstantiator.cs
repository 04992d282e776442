/*
 * For each line in the target group, instantiates a channel mesh under this object and points its
 * mesh generator at the line. Lines carrying Setup_LineSettings_End also get a mesh from the end
 * prefab, pointed at the same line.
 */
using Playables.Actions;
using UnityEngine;

public class Setup_Fluid1DChannelMeshInstantiator : AutoSystemData<Setup_Fluid1DChannelMeshInstantiator>
{
	public GameObject channelMeshPrefab;
	public GameObject channelEndMeshPrefab;

	public class SetupSys : SimpleSystem<Setup_Fluid1DChannelMeshInstantiator>
	{
		protected override void OnUpdateInstance(Setup_Fluid1DChannelMeshInstantiator obj)
		{
			var target = obj.GetComponent<Fluid1DGroupTarget>();
			var lineFluidGroup = target.targetGroup.GetComponent<LineSimulation>();

			for (int j = 0; j < lineFluidGroup.lineObjects.Count; j++)
			{
				var lineFluid = lineFluidGroup.lineObjects[j].GetComponent<Fluid1D>();
				var meshInstance = Object.Instantiate(obj.channelMeshPrefab, obj.transform);
				var meshGenerate = meshInstance.GetComponent<GenerateLineMesh>();
				meshGenerate.lineObject = lineFluid.gameObject;
				// The presence of Setup_LineSettings_End alone selects the end mesh, since that
				// component holds no data.
				var mustHaveEndMesh = lineFluid.GetComponent<Setup_LineSettings_End>();
				if (mustHaveEndMesh)
				{
					var endMeshInstance = Object.Instantiate(obj.channelEndMeshPrefab, obj.transform);
					var endMeshGenerate = endMeshInstance.GetComponent<GenerateLineEndMesh>();
					endMeshGenerate.lineObject = lineFluid.gameObject;
				}
			}
		}
	}
}
