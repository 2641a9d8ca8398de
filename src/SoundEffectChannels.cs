/// <summary>
/// SoundEffectPlayer sets up one channel for each value 0 to 5.
/// </summary>
public enum SoundEffectChannels
{
	Game,
	GameFail,
	Rocket,
	Explosion,
	Music,
	UI,
}
