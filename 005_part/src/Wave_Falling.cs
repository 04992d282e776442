/*
 * Drops characters in as a wave reaches them. Each due entry activates its target's Character,
 * restarts it in the fall-from-sky state, and records its visible position in an optional
 * Position2DList. The entry is then removed, and walking the list backwards keeps RemoveAt from
 * skipping entries.
 */
using UnityEngine;

public class Wave_Falling : AutoSystemData<Wave_Falling> {
    public class Sys : SimpleSystem<Wave_Falling> {
        protected override void OnUpdateInstance(Wave_Falling obj) {
            var wave = obj.GetComponent<WaveComponent>();
            var position2DList = obj.GetComponent<Position2DList>();

            for (int i = wave.actionWaveData.Count - 1; i >= 0; i--) {
                if (Time.time >= wave.actionWaveData[i].time) {
                    var character = wave.actionWaveData[i].targetObject.GetComponent<Character>();
                    character.gameObject.SetActive(true);
                    CharacterStateUtils.ResetWithState<CharacterStateFallFromSky>(character);

                    if (position2DList) {
                        position2DList.positions.Add(character.visiblePosition);
                    }

                    wave.actionWaveData.RemoveAt(i);
                }
            }
        }
    }
}
