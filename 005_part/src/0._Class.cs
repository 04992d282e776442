/*
 * Holds per-object settings, a list of platforms plus invert and exhibition-mode flags, for other
 * code to read; nothing here acts on them.
 */
using UnityEngine;
using System.Collections.Generic;
using Playables;
using Unity.Mathematics;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Unity.Collections;

public class UIEnableObjectInPlatformsSettings : AutoSystemData<UIEnableObjectInPlatformsSettings>
{
	public bool hideInExhibitionMode;
	public bool invert;
	public List<RuntimePlatform> platforms = new List<RuntimePlatform>();
}
