/*
 * Starts each target singing once its wave entry is due, then removes the entry; walking backwards
 * keeps RemoveAt from skipping entries.
 */
using UnityEngine;

public class Wave_Sing : AutoSystemData<Wave_Sing> {
    public class Sys : SimpleSystem<Wave_Sing> {
        protected override void OnUpdateInstance(Wave_Sing obj) {
            var wave = obj.GetComponent<WaveComponent>();

            for (int i = wave.actionWaveData.Count - 1; i >= 0; i--) {
                var waveData = wave.actionWaveData[i];
                if (Time.time >= waveData.time) {
                    var singer = waveData.targetObject.GetComponent<Singer>();
                    singer.isSinging = true;

                    // idInWave 0 is the earliest target after CreateWave's sort, so one note shows
                    // per wave.
                    if (waveData.idInWave == 0) {
                        singer.showNote = true;
                    }

                    wave.actionWaveData.RemoveAt(i);
                }
            }
        }
    }
}
