/*
 * Each update, refreshes the spawner's instantiator from CharacterManager based on its
 * CharacterRepresentationTypeComponent. It falls back to the Normal type when that component is
 * absent.
 */
using UnityEngine;

public class SpawnInstantiatorReference : AutoSystemData<SpawnInstantiatorReference> {

	internal GameObject instantiatorObject;
	
	public class Sys : UpdateSystem {
		public override void OnUpdate() {
			ForEach((SpawnInstantiatorReference obj) => {
				var typeComp = obj.GetComponent<CharacterRepresentationTypeComponent>();
				var type = typeComp ? typeComp.type : CharacterRepresentationType.Normal;
				obj.instantiatorObject = CharacterManager.Object.GetInstantiator(type);
			});
		}
	}
}
