/*
 * When enabled, picks the mask for the running platform. On the configured platform, Android by
 * default, it turns off SoftMask and turns on the standard Mask and its Graphic; elsewhere it does
 * the reverse.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using System;
using Unity.Collections;
using SoftMasking;
using UnityEngine.UI;




/// <summary>
/// Systems
/// </summary>

public class UIDisableSoftmaskOnPlatform : AutoSystemData<UIDisableSoftmaskOnPlatform> 
{
	public RuntimePlatform platform = RuntimePlatform.Android;
	
	public class ReactiveSys : ReactiveEnableSystem<UIDisableSoftmaskOnPlatform>
	{
		protected override void OnEnable(UIDisableSoftmaskOnPlatform obj)
		{
			// Compared once on enable; the choice is not revisited while the object stays enabled.
			bool platformIsUsed = obj.platform == FirstInstance<GamePlatform>.Object.platform;
			obj.GetComponent<SoftMask>().enabled = !platformIsUsed;
			obj.GetComponent<Mask>().enabled = platformIsUsed;
			obj.GetComponent<Graphic>().enabled = platformIsUsed;
		}
    }
}
