/*
 * Plays a sound on an object each time its sprite animation player reports a named event, pairing
 * each AnimationEventToAudio with the SpriteAnimationPlayerEvents on the same object.
 */
using UnityEngine;

public class AnimationEventToAudio : AutoSystemData<AnimationEventToAudio>
{
	public string animationEventName;
	public SoundDefinition soundDefinition;
	
	/// <summary>
	/// -1 means the name has not yet been turned into a global event id.
	/// </summary>
	private int animationEventId = -1;
	
	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			ForEach<AnimationEventToAudio, SpriteAnimationPlayerEvents>((AnimationEventToAudio obj, SpriteAnimationPlayerEvents animPlayerEvents) =>
			{
				if (obj.animationEventId == -1)
				{
					obj.animationEventId = AnimationEventManager.NameToGlobalEventId(obj.animationEventName);
				}
				for (int evIdx = 0; evIdx < animPlayerEvents.currentEvents.Count; ++evIdx)
				{
					if (animPlayerEvents.currentEvents[evIdx] == obj.animationEventId)
					{
						SoundInstanceUtils.Play(obj.soundDefinition, obj.gameObject);
					}
				}
			});
		}
	}
}
