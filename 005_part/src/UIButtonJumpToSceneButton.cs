/*
 * When an unlocked entry is clicked, finds the button in sceneButtonList with the same entry point
 * address. That button becomes the target of the UIScrollMoveToTarget on scrollRectObject, so the
 * list scrolls to that scene's button.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;
using UnityEngine.UI;



/// <summary>
/// Systems
/// </summary>

public class UIButtonJumpToSceneButton : AutoSystemData<UIButtonJumpToSceneButton> 
{
	public GameObject scrollRectObject;
	public GameObject sceneButtonList;
	
	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<UIButtonJumpToSceneButton, UnlockedState, ButtonClickState, EntryPointAddressComponent>(
				(UIButtonJumpToSceneButton obj, UnlockedState unlockedState, ButtonClickState clickState, EntryPointAddressComponent entryPoint) =>
				{
					if (!clickState.clicked)
					{
						return;
                    }
                    
					// Locked entries ignore clicks.
					if (!unlockedState.isUnlocked)
                    {
						return;
                    }
                    
					// Children are searched in order and the first matching address wins; if
					// nothing matches, the target is left unchanged.
					for (int i = 0; i < obj.sceneButtonList.transform.childCount; i++)
                    {
						var child = obj.sceneButtonList.transform.GetChild(i);
						
						// assuming we're not moving buttons.
						if (child.GetComponent<EntryPointAddressComponent>().address == entryPoint.address)
                        {
							// The lookup goes through ScrollRect first, so both components are
							// expected on scrollRectObject.
							obj.scrollRectObject.GetComponent<ScrollRect>().GetComponent<UIScrollMoveToTarget>()
								.targetObject = child.gameObject;
							
							return;
                        }
                    }
                });
		}
    }
}
