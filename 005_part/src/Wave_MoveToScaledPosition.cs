/// <summary>
/// When an entry is due, tells its character to move to a target offset equal to its visible
/// position times scale (the default 0.5 halves it), then removes the entry. Due here means
/// strictly earlier than the current time, unlike the other wave systems.
/// </summary>
public class Wave_MoveToScaledPosition : AutoSystemData<Wave_MoveToScaledPosition> {
    public float scale = 0.5f;

    public class Sys : SimpleSystem<Wave_MoveToScaledPosition> {
        protected override void OnUpdateInstance(Wave_MoveToScaledPosition obj) {
            var wave = obj.GetComponent<WaveComponent>();

            for (int i = wave.actionWaveData.Count - 1; i >= 0; i--) {
                var waveData = wave.actionWaveData[i];
                if (waveData.time < UnityEngine.Time.time) {
                    var character = waveData.targetObject.GetComponent<Character>();

                    var action = new MoveTargetAction() {targetOffset = character.visiblePosition * obj.scale};
                    character.intentReceiver.Do(new CharacterIntent<MoveTargetAction>() {action = action});
                    wave.actionWaveData.RemoveAt(i);
                }
            }
        }
    }
}
