/*
 * Enables GenerateLineMeshBevel on the same object; its presence also makes the channel mesh setup
 * add an end mesh.
 */
using Playables.Actions;

public class Setup_LineSettings_End : AutoSystemData<Setup_LineSettings_End>
{
	public class SetupSys : SimpleSystem<Setup_LineSettings_End>
	{
		protected override void OnUpdateInstance(Setup_LineSettings_End obj)
		{
			var bevelComponent = obj.GetComponent<GenerateLineMeshBevel>();
			bevelComponent.enabled = true;
		}
	}
}
