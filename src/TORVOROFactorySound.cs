using UnityEngine;

/// <summary>
/// Catalogue of the game's clips, played through TORVOROSoundManager: scene music by build index,
/// short effects on a free dynamic source, and looping sounds each in its own static slot. Kept
/// across scene loads.
/// </summary>
public class TORVOROFactorySound : MonoBehaviour
{
	public AudioClip[] sceneMusic;
	public float musicVolume = 1f;
	public float soundVolume = 0.6f;

	public AudioClip clickButton;
	public AudioClip changeTab;

	private static TORVOROFactorySound instance = null;

	public static TORVOROFactorySound Instance()
	{
		return instance;
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			TORVOROBaseAbstract.d("====== Creating " + GetType().Name + " instance =====");
		}
		else if (instance != this)
		{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);
	}

	public virtual void playMusic(int sceneId)
	{
		if (sceneMusic == null || sceneId < 0 || sceneId >= sceneMusic.Length)
			return;

		playMusicClip(sceneMusic[sceneId]);
	}

	public void playClickButton()
	{
		playSound(clickButton);
	}

	public void playChangeTab()
	{
		playSound(changeTab);
	}

	protected void playMusicClip(AudioClip clip)
	{
		if (TORVOROSoundManager.sound() == null || clip == null)
			return;

		TORVOROSoundManager.sound().playMusic(clip, musicVolume);
	}

	protected void playSound(AudioClip clip)
	{
		if (TORVOROSoundManager.sound() == null)
			return;

		TORVOROSoundManager.sound().playDynamic(clip, soundVolume);
	}

	protected void playLoop(int slot, AudioClip clip)
	{
		if (TORVOROSoundManager.sound() == null || clip == null)
			return;

		TORVOROSoundManager.sound().playStatic(slot, clip, soundVolume, true);
	}

	protected void stopLoop(int slot)
	{
		if (TORVOROSoundManager.sound() == null)
			return;

		TORVOROSoundManager.sound().stopStatic(slot);
	}
}
