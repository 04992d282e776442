/*
 * Plays the configured sound on the owning object when its system updates.
 */
using UnityEngine;

public class LeaveScene_PlaySound : AutoSystemData<LeaveScene_PlaySound> {
	public SoundDefinition sound;

	#region System

	public class LeaveSceneSys : SimpleSystem<LeaveScene_PlaySound> {
		protected override void OnUpdateInstance(LeaveScene_PlaySound obj) {
			var instance = SoundInstanceUtils.Play(obj.sound, obj.gameObject, 1, 1);
			if(instance){
				// The sound instance is told not to be removed with its owner, so it can keep
				// playing after the owner leaves or is destroyed.
				instance.destroyWhenOwnerInactiveOrDestroyed = false;
			}
		}
	}

	#endregion

}
