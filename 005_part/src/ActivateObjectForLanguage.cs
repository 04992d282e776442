/*
 * Each update shows activeObject only while the paired Language value equals the current language
 * of the first Localization instance, and hides it otherwise.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using System;
using Unity.Collections;



/// <summary>
/// Systems
/// </summary>

public class ActivateObjectForLanguage : AutoSystemData<ActivateObjectForLanguage> 
{
	public GameObject activeObject;

	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<ActivateObjectForLanguage, Language>((ActivateObjectForLanguage obj, Language lang) =>
				{
					// Skips instances whose component Unity reports as destroyed.
					if (obj)
					{
						var active = lang.language == FirstInstance<Localization>.Object.currentLanguage;
						
						// SetActive is called only on a change, so enable or disable work does not
						// run again every frame.
						if (obj.activeObject.activeSelf != active)
						{
							obj.activeObject.SetActive(active);
						}
					}
                   
					
				});
		}
    }
}
