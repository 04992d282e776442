/*
 * On click, deletes every PlayerPrefs key and flags each GameSettingsItem to read again instead of
 * writing, so settings reload from the now-empty storage.
 */
using UnityEngine;
using Playables;
using Unity.Mathematics;
using Unity.Collections;



/// <summary>
/// Systems
/// </summary>

public class UIButton_ResetAll : AutoSystemData<UIButton_ResetAll> 
{
	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			UpdateSystem.ForEach<UIButton_ResetAll, ButtonClickState>((UIButton_ResetAll obj, ButtonClickState clickState) =>
			{
				if (clickState.clicked)
				{
					// PlayerPrefs.DeleteAll removes every key the application has stored, not only
					// those used by GameSettings.
					PlayerPrefs.DeleteAll();
					
                    UpdateSystem.ForEach<GameSettingsItem>((GameSettingsItem settings) =>
                    {
						// write defaults, let source data do the read.
						settings.requiresWrite = false;
						settings.requiresRead = true;
                    });
                }
            });
        }
    }
}
