/*
 * Turns enable and disable events into flags. Two reactive systems raise wasEnabled or
 * wasDisabled, and ResetSys lowers both on each update, so readers see a flag only until the next
 * reset.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;



/// <summary>
/// Systems
/// </summary>

public class EnableDisableCheck : AutoSystemData<EnableDisableCheck> 
{

	/// <summary>
	/// Set by ReactiveEnableSys and cleared by ResetSys.
	/// </summary>
	internal bool wasEnabled;
	/// <summary>
	/// Set by ReactiveDisableSys and cleared by ResetSys.
	/// </summary>
	internal bool wasDisabled;

	public class ReactiveEnableSys : ReactiveEnableSystem<EnableDisableCheck>
	{
		protected override void OnEnable(EnableDisableCheck obj)
		{
			obj.wasEnabled = true;
		}
    }
    
	public class ReactiveDisableSys : ReactiveDisableSystem<EnableDisableCheck>
	{
		protected override void OnDisable(EnableDisableCheck obj)
		{
			obj.wasDisabled = true;
		}
    }
    
	public class ResetSys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<EnableDisableCheck>((EnableDisableCheck obj) =>
			{
				obj.wasEnabled = false;
				obj.wasDisabled = false;
			});
		}
    }
}
