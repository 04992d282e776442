/// <summary>
/// For each due wave entry, requests one clap at the configured position from the target's NewClap,
/// ending in the stand mode. The entry is then removed, iterating from the end so removal keeps
/// indices valid.
/// </summary>
public class Wave_NewClap : AutoSystemData<Wave_NewClap> {
    public ClapPosition clapPosition;

    public class Sys : UpdateSystem {
        public override void OnUpdate() {
            ForEach((Wave_NewClap obj, WaveComponent wave) => {
                for (int i = wave.actionWaveData.Count - 1; i >= 0; i--) {
                    if (UnityEngine.Time.time >= wave.actionWaveData[i].time) {
                        var newClap = wave.actionWaveData[i].targetObject.GetComponent<NewClap>();
                        newClap.requestedClapPosition = obj.clapPosition;
                        newClap.clapCount = 1;
                        newClap.clapEndMode = ClapEndMode.Stand;

                        wave.actionWaveData.RemoveAt(i);
                    }
                }
            });
        }
    }
}
