namespace SelbeRio.Sound
{
	/// <summary>The layers, by name.</summary>
	public enum SoundType
	{
		BACKGROUND, SFX, VOICE
	}
}
