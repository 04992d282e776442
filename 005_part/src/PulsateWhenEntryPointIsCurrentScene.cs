/*
 * Each update, turns the sibling PulsateScale on only while the active scene's entry point address
 * equals the address on addressObject. Turning it off triggers PulsateScale's scale reset.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class PulsateWhenEntryPointIsCurrentScene : AutoSystemData<PulsateWhenEntryPointIsCurrentScene>
{
    /// <summary>
    /// Keeps values that were saved under the field's previous name.
    /// </summary>
    [FormerlySerializedAs("pulsateObject")]
    public GameObject addressObject;
    
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((PulsateWhenEntryPointIsCurrentScene obj, PulsateScale pulsate) =>
            {
                var scene = GameSceneManagerUtils.GetActiveSceneEntryPointAddress(FirstInstance<GameSceneManager>.Object);
                pulsate.enabled = scene == obj.addressObject.GetComponent<EntryPointAddressComponent>().address;
            });
        }
    }
}
