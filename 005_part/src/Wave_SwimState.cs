/// <summary>
/// Sets each target's SwimCharacterState target to the configured state, appearing from diving by
/// default, once its wave entry is due, then removes the entry. Checking from last to first keeps
/// earlier indices valid during removal.
/// </summary>
public class Wave_SwimState : AutoSystemData<Wave_SwimState> {
    public SwimCharacterState.State state = SwimCharacterState.State.AppearFromDiving;

    public class Sys : SimpleSystem<Wave_SwimState> {
        protected override void OnUpdateInstance(Wave_SwimState obj) {
            var wave = obj.GetComponent<WaveComponent>();

            for (int i = wave.actionWaveData.Count - 1; i >= 0; i--) {
                var waveData = wave.actionWaveData[i];
                if (UnityEngine.Time.time >= waveData.time) {
                    var swimCharacterState = waveData.targetObject.GetComponent<SwimCharacterState>();
                    swimCharacterState.targetState = obj.state;

                    wave.actionWaveData.RemoveAt(i);
                }
            }
        }
    }
}
