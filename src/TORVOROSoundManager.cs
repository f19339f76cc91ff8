using UnityEngine;

/// <summary>
/// TORVORO sound manager.
/// </summary>
public class TORVOROSoundManager : MonoBehaviour {
    public AudioSource	musicSource;                    //Drag a reference to the audio source which will play the music.
    public AudioSource[]dynamicSource;                    //Drag a reference to the audio source which will play sound effects.
    public AudioSource[]staticSource;         //Drag a reference to the audio source which will play sound effects.
    public bool offSoundOnStart = true;			// disable by default audio

    private static TORVOROSoundManager instance = null;
    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake ()  {
        if (instance == null)   {
            instance = this;
            TORVOROBaseAbstract.d("====== Creating " + GetType().Name + " instance =====");
        }
        else if (instance != this) {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }


    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start () {
        // Anything set to play in the scene is stopped before the game starts it.
        if(offSoundOnStart) {
            stopSounds();
            stopMusic ();
        }
    }

    /// <summary>
    /// Plays the music.
    /// </summary>
    /// <param name="toPlay">To play.</param>
    /// <param name="volume">Volume.</param>
    /// <returns>Music source.</returns>
    public AudioSource playMusic(AudioClip toPlay, float volume, bool forcePlay) {
        // When music is off in the config, any current track is stopped and nothing new plays.
        if(!TORVORO.conf().isMusic) {
            stopMusic();
            return musicSource;
        }

        if(musicSource.isPlaying) {
            // The same clip keeps playing from where it is, and only its volume changes.
            if(musicSource.clip == toPlay) {
                // music already playing , do not play again !
                musicSource.volume = volume;
                return musicSource;
            } else {
                // fade out the current music, then play the new clip
                bool endTask = false;
                // The fade runs on its own and this call returns at once, so the returned source
                // still holds the old clip.
                TORVOROThread.onStart(this,new RunOnThread(()=>{
                    while(true) {
                        // The loop only waits until the fade step sets endTask.
                        TORVOROThread.wait(2);

                        if(endTask) {
                            break;
                        }
                    }
                }),new RunOnThreadFinish(()=>{
                    musicSource.clip    = toPlay;
                    musicSource.volume  = volume;
                    musicSource.Play();

                }),new RunOnThreadFinish(()=>{
                    // Each step lowers volume by 0.03. From 1.0 that takes 34 steps to reach zero
                    // and set endTask.
                    musicSource.volume -= 0.03f;
                    if(musicSource.volume <= 0) {
                        endTask = true;
                    }
                }));


                return musicSource;
            }

        }

        musicSource.clip    = toPlay;
        musicSource.volume  = volume;
        musicSource.Play();
        return musicSource;
    }

    public AudioSource playMusic(AudioClip toPlay, float volume) {
        return playMusic(toPlay,volume,false);
    }

    /// <summary>
    /// Plays the dynamic.
    /// </summary>
    /// <returns>The dynamic.</returns>
    /// <param name="clip">Clip.</param>
    public AudioSource playDynamic(AudioClip clip, float volume) {
        // While offSoundOnStart stays true, no effect ever plays, not only at start.
        if(offSoundOnStart 		 || 
           dynamicSource == null || 
           !TORVORO.conf().isSound   ||
            clip == null) // no sound
            return null;

        // Unity clamps AudioSource volume to 0..1, so 0.6 becomes 0.9, and anything above about
        // 0.67 ends at 1.
        volume += volume * 0.5f; // boost effects volume by half

        // The first idle source is used. When all are busy, the effect is dropped and nothing is
        // cut off.
        for(int i = 0 ; i < dynamicSource.Length ; i++) {
            if(!dynamicSource[i].isPlaying) {
                dynamicSource[i].volume = volume;
                dynamicSource[i].clip   = clip;
                dynamicSource[i].Play   ();
                return dynamicSource[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Plays the static sound.
    /// </summary>
    /// <param name="posInTable">Position in table.</param>
    /// <param name="clip">Clip.</param>
    /// <param name="volume">Volume.</param>
    /// <param name="isLoop">If set to <c>true</c> is loop.</param>
    public AudioSource playStatic(int posInTable, AudioClip clip, float volume, bool isLoop = false) {

        // Only the upper bound of posInTable is checked, so callers must pass a non-negative slot.
        if(offSoundOnStart ||
           staticSource     == null  ||
           staticSource.Length <= posInTable || 
           !TORVORO.conf().isSound)       // no sound
            return null;

        // not play the same sound again ( forever sounds )
        if(staticSource[posInTable].isPlaying && staticSource[posInTable].clip.name == clip.name) {
            // The same clip already in this slot is not restarted. Only its loop flag is updated.
            staticSource[posInTable].loop = isLoop;
            return staticSource[posInTable];
        }

        volume += volume * 0.5f; // boost effects volume by half
        staticSource[posInTable].loop 	 = isLoop;
        staticSource[posInTable].volume  = volume;
        staticSource[posInTable].clip    = clip;
        staticSource[posInTable].Play    ();
        return staticSource[posInTable];
    }

    /// <summary>
    /// Stops all dinamic sounds.
    /// </summary>
    public void stopAllDynamic() {
        if(dynamicSource == null) return;

        for(int i = 0 ; i < dynamicSource.Length ; i++) {
            if(dynamicSource[i].isPlaying)
                dynamicSource[i].Stop();
        }
    }

    /// <summary>
    /// Stops the static sound.
    /// </summary>
    public void stopStatic(int posInTable) {
        if(staticSource == null || staticSource.Length <= posInTable) return;

        if(staticSource[posInTable].isPlaying)
            staticSource[posInTable].Stop();
    }

    public static TORVOROSoundManager sound() {
        return instance;
    }

    /// <summary>
    /// Stops the sound.
    /// </summary>
    public void stopSounds() {
        stopAllDynamic();
        // staticSource must be assigned here, because its Length is read directly.
        for(int i = 0 ; i < staticSource.Length ; i++) {
            stopStatic(i);
        }
    }

    /// <summary>
    /// Stops the music.
    /// </summary>
    public void stopMusic() {
        if(musicSource == null) return;

        if(musicSource.isPlaying)
            musicSource.Stop();;
    }

    /// <summary>
    /// Pauses the music.
    /// </summary>
    public void pauseMusic() {
        if(musicSource == null) return;

        if(musicSource.isPlaying) musicSource.Pause();
    }

    /// <summary>
    /// Resumes the music.
    /// </summary>
    public void resumeMusic() {
        if(musicSource == null) return;
        // With music off in the config, a paused track stays paused.
        if(!TORVORO.conf().isMusic) return; // music is of , do not resume !

        musicSource.UnPause();
    }
}
