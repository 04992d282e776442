/*
 * Each update enables the paired Graphic exactly when the Button on buttonObject is interactable,
 * so the graphic follows that button's state.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;
using UnityEngine.UI;



/// <summary>
/// Systems
/// </summary>

public class UIEnableGraphicIfButtonInteractable : AutoSystemData<UIEnableGraphicIfButtonInteractable> 
{
	public GameObject buttonObject;
    
    
    
    
    
	public class UpdateSys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<UIEnableGraphicIfButtonInteractable, Graphic>(
				(UIEnableGraphicIfButtonInteractable obj, Graphic graphic) =>
				{
                    graphic.enabled = obj.buttonObject.GetComponent<Button>().interactable;
                });
		}
    }
}
