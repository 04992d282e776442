/*
 * Names the line object that spawned line characters are attached to.
 */
using UnityEngine;

public class SpawnChannelTarget : AutoSystemData<SpawnChannelTarget> {
	public GameObject targetChannel;
}
