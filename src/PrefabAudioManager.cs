/*
 * Gives the scene's sound holder through Instance, found by FindObjectOfType on first access and
 * cached.
 */
using UnityEngine;

/// <summary>
/// Holds the game's sounds; the scene fills them.
/// </summary>
public class PrefabAudioManager : MonoBehaviour
{
	static PrefabAudioManager _instance = null;

	public static PrefabAudioManager Instance
	{
		get
		{
			// Unity's equality treats a destroyed object as null, so a destroyed holder is
			// searched for again.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(PrefabAudioManager)) as PrefabAudioManager;
			}

			return _instance;
		}
	}

	public AudioClip click;
	public AudioClip rocket;
	public AudioClip gameWin;
	public AudioClip gameSuccess;
	public AudioClip gameFail;
	public AudioSource[] explosion;
}
