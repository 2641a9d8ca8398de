/// <summary>
/// What the score screen asks GameOverState for: 0 waiting, 1 replay, 2 level again, 4 ad then continue.
/// </summary>
public enum ScreenIndex
{
	Score = 0,
	Restart = 1,
	Game = 2,
	Unlocker = 4,
}
