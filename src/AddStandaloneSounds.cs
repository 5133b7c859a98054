using UnityEngine;
using SelbeRio.Sound;

/// <summary>
/// Runs in edit mode as well, although both callbacks are empty.
/// </summary>
[ExecuteInEditMode]
public class AddStandaloneSounds : MonoBehaviour {

	public AudioClip[] sounds;

	void Awake () {

	}
	
	// Update is called once per frame
	void Update () {

			
	}
}
