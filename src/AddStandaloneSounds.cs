using UnityEngine;
using SelbeRio.Sound;

/// <summary>
/// Runs in edit mode as well. Awake adds the clips to the VOICE layer, where NameSayer finds them by name.
/// </summary>
[ExecuteInEditMode]
public class AddStandaloneSounds : MonoBehaviour {

	public AudioClip[] sounds;

	void Awake () {
		foreach (AudioClip clip in sounds)
			SoundManager.getInstance().addSound(clip, SoundType.VOICE);
	}
	
	// Update is called once per frame
	void Update () {

			
	}
}
