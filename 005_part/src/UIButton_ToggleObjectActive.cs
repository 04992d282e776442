/*
 * On click, switches targetObject between active and inactive.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;



/// <summary>
/// Systems
/// </summary>

public class UIButton_ToggleObjectActive : AutoSystemData<UIButton_ToggleObjectActive> 
{
	public GameObject targetObject;
	
	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<UIButton_ToggleObjectActive, ButtonClickState>((UIButton_ToggleObjectActive obj, ButtonClickState clickState) =>
			{
				if (clickState.clicked)
				{
					// Uses activeSelf, the object's own flag, so a target hidden by an inactive
					// parent still switches its own setting.
					obj.targetObject.SetActive(!obj.targetObject.activeSelf);
                }
            });
        }
    }
}
