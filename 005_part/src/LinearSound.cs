/*
 * Plays a sound once and reports when it ends. A three-state machine starts the sound following
 * the object, then waits until the instance's destroyed callback clears the reference. It then
 * marks an optional FinishedState and stays in Finished.
 */
using System;
using UnityEngine;

public class LinearSound : AutoSystemData<LinearSound> {
    public SoundDefinition sound;
    public float volume = 1f;

    internal SoundInstance soundInstance;
    
    private State state;

    /// <summary>
    /// Built once in Awake. Subscribed to each started instance's onDestroyed, it nulls
    /// soundInstance, which is the only way Playing can advance.
    /// </summary>
    private System.Action setInstanceNullAction;

    private void Awake() {
        setInstanceNullAction = () => {
            soundInstance = null;
        };
    }

    public class Sys : SimpleSystem<LinearSound> {
        protected override void OnUpdateInstance(LinearSound obj) {
            switch (obj.state) {
                case State.Waiting:
                    obj.soundInstance = SoundInstanceUtils.PlayFollowing(obj.sound, obj.gameObject, obj.volume);
                    obj.soundInstance.onDestroyed += obj.setInstanceNullAction;
                    obj.state = State.Playing;
                    break;
                case State.Playing:
                    // The sound is still playing until onDestroyed has cleared the reference.
                    if (obj.soundInstance != null)
                        break;
                    
                    var finishedState = obj.GetComponent<FinishedState>();
                    if (finishedState) {
                        finishedState.isFinished = true;
                    }

                    obj.state = State.Finished;
                    break;
                case State.Finished:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    private enum State {
        Waiting,
        Playing,
        Finished,
    }
}
