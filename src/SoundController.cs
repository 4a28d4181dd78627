using UnityEngine;

/// <summary>
/// Plays the screens' music and the game's sounds. The music and sound settings are saved in
/// PlayerPrefs and are on by default; the callers check them before playing.
/// </summary>
public class SoundController : MonoBehaviour
{
	const string musicPrefs = "music_active";
	const string soundPrefs = "sound_active";

	static SoundController soundController;

	public AudioSource musicSource;
	public AudioSource soundSource;

	public AudioClip MainMenuClip;
	public AudioClip GamePlayClip;
	public AudioClip LevelSelectionClip;
	public AudioClip buttonClickClip;
	public AudioClip ballMoveClip;
	public AudioClip gameWonClip;
	public AudioClip gameLoseClip;
	public AudioClip sparklesBurstClip;

	void Awake()
	{
		soundController = this;
	}

	public static SoundController SharedController()
	{
		return soundController;
	}

	public static bool IsMusicActive()
	{
		return PlayerPrefs.GetInt(musicPrefs, 1) == 1;
	}

	public static bool IsSoundActive()
	{
		return PlayerPrefs.GetInt(soundPrefs, 1) == 1;
	}

	static void SaveInPrefs(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Turns the music setting on and plays the clip in a loop.
	/// </summary>
	public void PlayMusic(AudioClip clip)
	{
		SaveInPrefs(musicPrefs, 1);
		musicSource.clip = clip;
		musicSource.loop = true;
		musicSource.Play();
	}

	public void StopMusic()
	{
		SaveInPrefs(musicPrefs, 0);
		musicSource.Stop();
	}

	public void MuteSound()
	{
		SaveInPrefs(soundPrefs, 0);
	}

	public void UnMuteSound()
	{
		SaveInPrefs(soundPrefs, 1);
	}

	public void ButtonClickSound()
	{
		soundSource.PlayOneShot(buttonClickClip);
	}

	public void PlayBallMoveSound()
	{
		soundSource.PlayOneShot(ballMoveClip);
	}

	public void PlayGameWonSound()
	{
		soundSource.PlayOneShot(gameWonClip);
	}

	public void PlayGameLoseSound()
	{
		soundSource.PlayOneShot(gameLoseClip);
	}

	public void PlaySparklesBurstSound()
	{
		soundSource.PlayOneShot(sparklesBurstClip);
	}
}
