/*
 * Stores voices as name and language pairs in a Unity asset.
 */
using System.Collections.Generic;
using UnityEngine;

public class Voices : ScriptableObject
{
	[System.Serializable]
	public struct VoiceData
	{
		public string name;
		public string language;
	}

	public List<VoiceData> voices = new List<VoiceData>();
}
