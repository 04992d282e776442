/*
 * Each update copies its mode into the CursorManager from FirstInstance; with several instances,
 * the last one processed wins.
 */
using UnityEngine;

public class SetCursorUpdateMode : AutoSystemData<SetCursorUpdateMode>
{
	public CursorUpdateMode updateMode;

	public class Sys : SimpleSystem<SetCursorUpdateMode>
	{
		protected override void OnUpdateInstance(SetCursorUpdateMode obj)
		{
			FirstInstance<CursorManager>.Object.updateMode = obj.updateMode;
		}
	}
}
