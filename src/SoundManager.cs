/*
 * Plays background music and one-shot sound effects, and keeps music and sound on/off switches in
 * PlayerPrefs under "music" and "sound". Music runs on the AudioSource taken from this object in
 * Awake. Effects go through PlaySoundSpecific or TapSoundToPlay, which fire PlayOneShot on a given
 * source and then set that source's volume from the sound switch. PlaySound first picks one clip
 * at random from an array. The toggles write the preference, reapply the music volume and ask the
 * UI manager to redraw its panels.
 */
using UnityEngine;

public class SoundManager: GameClass {
	
	public AudioClip mainMusic;
	public AudioClip battleMusic;
	/// <summary>
	/// Found in Awake rather than assigned in the inspector; ChangeMusic and RefreshMusic
	/// dereference it, so they cannot run before Awake.
	/// </summary>
	AudioSource mainAudioSource;
	public AudioSource mainSoundAudioSource;
	public AudioClip buttonSound;
	public AudioClip buildSound;
	
	public AudioClip purchaseSound;
	public AudioClip gemsSound;
	
	public AudioClip tapSound;

	public AudioClip battleVictorySound;
	public AudioClip battleFailureSound;
	public AudioClip battleStartSound;

	public AudioClip potionSound;
	public AudioClip teleportSound;

	public AudioClip[] orkEntersSound;
	public AudioClip[] attackSounds;

	public AudioSource tapAudioSource;


	public void PlayOrcEntersSounds()
	{
		PlaySound(mainSoundAudioSource, orkEntersSound);
	}

	public void PlayTeleportSounds()
	{
		PlaySoundSpecific(mainSoundAudioSource, teleportSound);
	}
	
	public void PlayAttackSounds()
	{
		PlaySound(mainSoundAudioSource, attackSounds);
	}

	public void PlayBuildSound()
	{
		PlaySoundSpecific(mainSoundAudioSource, buildSound);
	}	

	public void PlayPurchaseSound()
	{
		PlaySoundSpecific(mainSoundAudioSource, purchaseSound);
	}	

	public void PlayTapSound()
	{
		TapSoundToPlay(tapAudioSource, tapSound);
	}

	public void PlayButtonSound()
	{
		TapSoundToPlay(mainSoundAudioSource, buttonSound);
	}

    public void PlayGemsSound()
	{
		PlaySoundSpecific(mainSoundAudioSource, gemsSound);
	}

    public void PlayBattleVictorySound()
	{
		PlaySoundSpecific(mainSoundAudioSource, battleVictorySound);
	}

    public void PlayBattleDefeatSound()
	{
		PlaySoundSpecific(mainSoundAudioSource, battleFailureSound);
	}

	public void PlayBattleStartSound()
	{
		PlaySoundSpecific(mainSoundAudioSource, battleStartSound);
	}

	public void PlayPotionSound()
	{
		PlaySoundSpecific(mainSoundAudioSource, potionSound);
	}
	
	void Awake()
	{
        // Must run before Start, which immediately plays music through this source.
        mainAudioSource = this.GetComponent<AudioSource>();	        
	}

	void Start()
	{
        // Starts the main track, then applies the stored volumes. On a first run no "music" key
        // exists, PlayerPrefs.GetInt returns 0, and the music plays at volume 0 until turned on.
        ChangeMusic(mainMusic);
		RefreshSound();
        RefreshMusic();
	}

    public void ChangeToMainMusic()
    {
        ChangeMusic(mainMusic);
    }

    public void ChangeToBattleMusic()
    {
        ChangeMusic(battleMusic);
    }

    public void ChangeMusic(AudioClip newMusic)
    {
		// Compares clips by reference, so asking for the track already loaded neither reloads nor
		// restarts it.
		if(newMusic != mainAudioSource.clip)
		{
			mainAudioSource.clip = newMusic;
			mainAudioSource.Play();
		}
    }

    public void TapSoundToPlay(AudioSource newAudioSource, AudioClip musicToPlay)
    {
		if(musicToPlay == null)
		{
			return;
		}

        // Plays nothing when the source is missing or disabled, or when the global AudioListener
        // is paused.
        if(newAudioSource != null && newAudioSource.enabled && !AudioListener.pause)
        {
            newAudioSource.PlayOneShot(musicToPlay);

            // Taps are set to 0.4, below the 1.0 used for other effects, and to 0 when sound is
            // off.
            if (IsSoundOn())
            {
                newAudioSource.volume = 0.4f;
            }
            else
            {
                newAudioSource.volume = 0f;
            }
        }  
    }

    public void PlaySoundSpecific(AudioSource newAudioSource, AudioClip musicToPlay)
    {
		if(musicToPlay == null)
		{
			return;
		}

        if(newAudioSource != null && newAudioSource.enabled && !AudioListener.pause)
        {
            newAudioSource.PlayOneShot(musicToPlay);

            if (IsSoundOn())
            {
                newAudioSource.volume = 1f;
            }
            else
            {
                newAudioSource.volume = 0f;
            }
        }  
    }

	public void PlaySound(AudioSource newAudioSource, AudioClip[] musicToPlay)
	{
		if(musicToPlay == null)
		{
			return;
		}

		// An empty array would make Random.Range(0, 0) useless for indexing, so it returns early.
		if(musicToPlay.Length <= 0)
		{
			return;
		}

		// The integer overload of Random.Range excludes its upper bound. For three clips it yields
		// 0, 1 or 2, which keeps the index in range.
		PlaySoundSpecific(newAudioSource, musicToPlay[Random.Range(0, musicToPlay.Length)]);
	}
    
    /// <summary>
    /// Only on resume (pauseStatus false) are the stored volumes reapplied to the sources.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if(!pauseStatus)
        {
			RefreshSound();
            RefreshMusic();
        }
    }

    public void ToggleMusic()
    {
        if(IsMusicOn())
        {
            TurnMusicOff();
        }
        else
        {
            TurnMusicOn();
        }
        GetUIManager().UpdatePanels();
    }

    /// <summary>
    /// Only a stored 1 counts as on; a missing key reads as 0.
    /// </summary>
    public bool IsMusicOn()
    {
        if(PlayerPrefs.GetInt("music") == 1)
        {
            return true;
        }

        return false;
    }

    public void TurnMusicOn()
    {
        PlayerPrefs.SetInt("music", 1);
        RefreshMusic();
    }

    public void TurnMusicOff()
    {
        PlayerPrefs.SetInt("music", 0);
        RefreshMusic();
    }

    public void RefreshMusic()
    {
        // Music plays at 0.6 when on. It is muted by volume rather than stopped, so the clip keeps
        // its position.
        if(IsMusicOn())
        {
            mainAudioSource.volume = 0.6f;
        }
        else
        {
            mainAudioSource.volume = 0f;
        }
    }

    public void ToggleSound()
    {
        if(IsSoundOn())
        {
            TurnSoundOff();
        }
        else
        {
            TurnSoundOn();
        }
        GetUIManager().UpdatePanels();
    }

    /// <summary>
    /// Same rule as IsMusicOn: only a stored 1 is on. Effect methods read this on every play, so a
    /// change takes effect on the next sound.
    /// </summary>
    public bool IsSoundOn()
    {
        if(PlayerPrefs.GetInt("sound") == 1)
        {
            return true;
        }
        
        return false;
    }

    public void TurnSoundOn()
    {
        PlayerPrefs.SetInt("sound", 1);
        RefreshSound();
    }

    public void TurnSoundOff()
    {
        PlayerPrefs.SetInt("sound", 0);
        RefreshSound();
    }

    public void RefreshSound()
    {
        
    }
}
