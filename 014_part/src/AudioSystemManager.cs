/*
 * Sets up shared sound playback. On enable it builds a "__SOUNDS" container, an inactive prefab
 * with a wired AudioSource and SoundInstance, and a pool instantiator filled from that prefab. It
 * also caches the AudioListener found on the manager's own GameObject. Play in SoundInstanceUtils
 * takes instances from this instantiator, copies the distance settings into each source, and uses
 * the listener transforms with the real listener to place each sound.
 */
using System.Collections.Generic;
using Playables;
using UnityEngine;

public class AudioSystemManager : AutoSystemData<AudioSystemManager>
{
	public bool isAudioEnabled = true;
	/// <summary>
	/// This and the minimum distance are copied into each AudioSource only when a sound starts, so
	/// later changes affect only new sounds.
	/// </summary>
	float _maxDistance = 400;
	float _minDistance = 50;
	/// <summary>
	/// Indexed by listener id.
	/// </summary>
	List<Transform> _listenerTransforms = new List<Transform>();
	AudioListener _realListener;
	GameObject _container;

	public float maxDistance { get { return _maxDistance; } set { _maxDistance = value; } }
	public float minDistance { get { return _minDistance; } set { _minDistance = value; } }
	public List<Transform> listenerTransforms { get { return _listenerTransforms; } set { _listenerTransforms = value; } }
	public AudioListener realListener { get { return _realListener; } internal set { _realListener = value; } }
	public GameObject container { get { return _container; } internal set { _container = value; } }

	internal IInstantiator instantiator;
	internal GameObject prefab;

	public class ReactiveSys : ReactiveEnableSystem<AudioSystemManager>
	{
		protected override void OnEnable(AudioSystemManager obj)
		{
			obj.container = new GameObject("__SOUNDS");
			obj.prefab = new GameObject("_Audio prefab");
			obj.prefab.transform.parent = obj.container.transform;
			AudioSource audioSource = obj.prefab.AddComponent<AudioSource>();
			SoundInstance soundInstance = obj.prefab.AddComponent<SoundInstance>();
			soundInstance.audioSource = audioSource;
			obj.prefab.SetActive(false);
			obj.prefab.transform.SetParent(obj.container.transform);
			GameObjectPoolInstantiator prefabPoolInstantiator = new GameObjectPoolInstantiator();
			prefabPoolInstantiator.prefab = obj.prefab;
			prefabPoolInstantiator.containerTransform = obj.container.transform;
			prefabPoolInstantiator.objectName = "Temp Sound";
			// Pre-creates 16 pooled objects in the editor and 256 in a build.
			prefabPoolInstantiator.FillPool(Application.isEditor ? 16 : 256);
			obj.instantiator = prefabPoolInstantiator;
			// UpdateTransform uses this listener's transform, so the AudioListener must sit on the
			// manager's GameObject.
			obj.realListener = obj.GetComponent<AudioListener>();
		}
	}
}
