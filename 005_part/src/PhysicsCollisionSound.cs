/*
 * Turns 2D collision callbacks into sounds. Collector components buffer Collision2D events from
 * Unity's callbacks, and their cleanup systems empty the lists, so the sound systems only see
 * events that arrive before cleanup. SoundOnCollisionEnter plays a one-shot at the strongest
 * impact gathered since the last play. SoundOnCollisionStay keeps a sound instance whose volume
 * and pitch follow the summed contact speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnCollisionEnterCollector : AutoSystemData<OnCollisionEnterCollector>
{
	public List<Collision2D> collisions = new List<Collision2D>();

	void OnCollisionEnter2D(Collision2D c)
	{
		collisions.Add(c);
	}

	public class CleanupSys : SimpleSystem<OnCollisionEnterCollector>
	{
		protected override void OnUpdateInstance(OnCollisionEnterCollector obj)
		{
			obj.collisions.Clear();
		}
	}
}

public class OnCollisionStayCollector : AutoSystemData<OnCollisionStayCollector>
{
	public List<Collision2D> collisions = new List<Collision2D>();

	void OnCollisionStay2D(Collision2D c)
	{
		collisions.Add(c);
	}

	public class CleanupSys : SimpleSystem<OnCollisionStayCollector>
	{
		protected override void OnUpdateInstance(OnCollisionStayCollector obj)
		{
			obj.collisions.Clear();
		}
	}
}

public class SoundOnCollisionEnter : AutoSystemData<SoundOnCollisionEnter>
{
	public FloatRange impactVelocityRange = new FloatRange(1, 10);
	public SoundDefinition sound;

	private bool requested;
	private float requestedVolume;

	public class OnCollisionSys : SimpleSystem<SoundOnCollisionEnter>
	{
		protected override void OnUpdateInstance(SoundOnCollisionEnter obj)
		{
			var collector = obj.GetComponent<OnCollisionEnterCollector>();
			for (int i = 0; i < collector.collisions.Count; i++)
			{
				Collision2D c = collector.collisions[i];

				// Only a positive normalized impact speed requests a sound, and the requested
				// volume keeps the largest value until UpdateSys plays it.
				float normalized = obj.impactVelocityRange.GetNormalizedInRange(c.relativeVelocity.magnitude);
				if (normalized > 0)
				{
					obj.requested = true;
					obj.requestedVolume = Mathf.Max(obj.requestedVolume, normalized);
				}
			}
		}
	}

	public class UpdateSys : SimpleSystem<SoundOnCollisionEnter>
	{
		protected override void OnUpdateInstance(SoundOnCollisionEnter obj)
		{
			if (obj.requested)
			{
				SoundInstanceUtils.Play(obj.sound, obj.gameObject, obj.requestedVolume, 1);
				// Resetting after playback lets the next collisions start a fresh maximum.
				obj.requestedVolume = 0;
				obj.requested = false;
			}
		}
	}
}

public class SoundOnCollisionStay : AutoSystemData<SoundOnCollisionStay>
{
	public FloatRange impactVelocityRange = new FloatRange(1, 10);
	public SoundDefinition sound;

	float targetValue;
	float currentValue;
	SoundInstance soundInstance;

	public class OnCollisionSys : SimpleSystem<SoundOnCollisionStay>
	{
		protected override void OnUpdateInstance(SoundOnCollisionStay obj)
		{
			var collector = obj.GetComponent<OnCollisionStayCollector>();
			float sum = 0;
			for (int i = 0; i < collector.collisions.Count; i++)
			{
				Collision2D c = collector.collisions[i];
				for (int j = 0; j < c.contactCount; j++)
				{
					ContactPoint2D point = c.contacts[j];
					// A side with no rigidbody counts as still, and the summed value is the
					// relative point speed over every contact of every collision.
					var t1RelativePointVelocity = c.rigidbody ? c.rigidbody.GetPointVelocity(point.point) : Vector2.zero;
					var t2RelativePointVelocity = c.otherRigidbody ? c.otherRigidbody.GetPointVelocity(point.point) : Vector2.zero;
					sum += (t2RelativePointVelocity - t1RelativePointVelocity).magnitude;
				}
			}

			obj.targetValue = obj.impactVelocityRange.GetNormalizedInRange(sum);
		}
	}

	public class UpdateSys : SimpleSystem<SoundOnCollisionStay>
	{
		protected override void OnUpdateInstance(SoundOnCollisionStay obj)
		{
			// The value moves at most 5 units per second toward the target, so going from 0 to 1
			// takes 0.2 seconds and the sound fades rather than jumping.
			obj.currentValue = Mathf.MoveTowards(obj.currentValue, obj.targetValue, Time.deltaTime * 5);

			if (obj.currentValue > 0.01f)
			{
				if (obj.soundInstance == null)
				{
					obj.soundInstance = SoundInstanceUtils.Play(obj.sound, obj.gameObject, obj.currentValue, 1);
					// Playback starts at a random time within the clip.
					obj.soundInstance.audioSource.time = Random.Range(0f, obj.soundInstance.audioSource.clip.length);
				}

				obj.soundInstance.normalizedVolume = obj.currentValue;
				obj.soundInstance.normalizedPitch = obj.currentValue;
			}
			else if (obj.soundInstance != null)
			{
				// Once the value falls to 0.01 or below, the instance is stopped and dropped, and
				// a later rise creates a new one.
				obj.soundInstance.StopAndDestroy();
				obj.soundInstance = null;
			}
		}
	}
}
