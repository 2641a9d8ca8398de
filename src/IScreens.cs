/// <summary>
/// The screen contract: transition queries, show and hide calls, and an index.
/// </summary>
public interface IScreens
{
	bool InTransition();
	bool OutTransition();
	bool IsActive();
	void Show();
	void Hide();
	void HideFirst();
	int ScreenIndex();
}
