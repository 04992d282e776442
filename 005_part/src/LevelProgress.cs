/*
 * Reports level progress and play sessions through Unity Analytics. Each of the three systems runs
 * over objects that have both a LevelProgress and an entry point address. UnlockProgressSys raises
 * the stored progress setting, TrackStartSys records the start time and reports a start, and
 * TrackEndSys reports the elapsed time as a completion or a quit. The start time that TrackEndSys
 * reads is the one stored by TrackStartSys.
 */
using Playables.SystemFramework;
using UnityEngine;
using UnityEngine.Analytics;

public class LevelProgress : AutoSystemData<LevelProgress>
{
    public class UnlockProgressSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((LevelProgress obj, EntryPointAddressComponent addressComp) =>
            {
                var progress      = FirstInstance<GameSettings>.Object.progress;
                // Progress only rises: with a local id of 4, an offset of 1 and a stored 3, it
                // stores 5 and fires LevelUp, while a stored 6 is left unchanged with no event.
                var currentValue  = GameSettingsUtils.GetInt(progress);
                var nextValue     = addressComp.address.localId;
                var progressOffset = obj.gameObject.GetComponent<ProgressOffset>();
                if (progressOffset)
                {
                    nextValue += progressOffset.offset;
                }

                if (nextValue > currentValue)
                {
                    GameSettingsUtils.SetInt(progress, nextValue);
                    AnalyticsEvent.LevelUp(nextValue);
                }
            });
        }
    }
    
    public class TrackStartSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((LevelProgress obj, EntryPointAddressComponent addressComp) =>
            {
                // Overwrites the start time each time this system runs, so the duration is
                // measured from its latest run.
                obj.levelStartTime = Time.time;
                AnalyticsEvent.LevelStart(addressComp.address.localId);
            });
        }
    }
    
    public class TrackEndSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((LevelProgress obj, GameScene scene, EntryPointAddressComponent addressComp) =>
            {
                var levelDuration = Time.time - obj.levelStartTime;
                var parameters = new System.Collections.Generic.Dictionary<string, object>();
                parameters.Add("seconds_played", levelDuration);
                // A session counts as completed only if the scene group has a next scene
                // requested; otherwise it is reported as a quit.
                if (scene.sceneGroup.isNextSceneRequested)
                {
                    AnalyticsEvent.LevelComplete(addressComp.address.localId, parameters);
                }
                else
                {
                    AnalyticsEvent.LevelQuit(addressComp.address.localId, parameters);
                }
            });
        }
    }

    /// <summary>
    /// The Time.time at which TrackStartSys last ran for this object.
    /// </summary>
    private float levelStartTime;
}
