// Stand-in for Unity's audio mixer: exposed parameters are kept, and a snapshot transition is recorded by its mixer.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		public AudioMixerSnapshot currentSnapshot { get; internal set; }
		public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer { get; private set; }
		public AudioMixerSnapshot(AudioMixer mixer, string name) { audioMixer = mixer; this.name = name; }
		public void TransitionTo(float timeToReach) { audioMixer.currentSnapshot = this; }
	}
}
