/*
 * Plays the game's sound effects through one shared AudioSource and keeps the on/off choices for
 * effects and music in PlayerPrefs. Awake publishes the component through the static Instance,
 * reads the saved choices, loads every clip from Resources, and stops the separate charging
 * source. Start then asks the background music manager to apply the music choice. Play picks a
 * clip by SOUND value, but the charging sound uses its own AudioSource so it can run beside other
 * effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    #region properties
    public static SoundManager Instance { get; set; }
    public bool IsPlaySoundEffects { get; set; }
    public bool IsPlayBackgroundMusic { get; set; }
    /// <summary>
    /// Assigned in the inspector, and Awake stops it at once, so it must be set before this
    /// component wakes.
    /// </summary>
    public AudioSource ChargingSound;
	private bool fading;
	private float fadeTime = 2.00f;
	private float FADE_TIME = 2.00f;
	public List<AudioClip> ListSliceSounds { get; set; }
    public List<AudioClip> ListBreakSounds { get; set; }
    public AudioClip WinSound { get; set; }
    public AudioClip LoseSound { get; set; }
    public AudioClip UISelectSound { get; set; }
    public AudioClip UIMoveSound { get; set; }
    public AudioClip UICancelSound { get; set; }
    public AudioClip BreakStarSound { get; set; }
    public AudioClip StartChargeSound { get; set; }
    public AudioClip EndChargeSound { get; set; }
    #endregion

    // Use this for initialization
    void Awake()
    {
        // Each Awake overwrites Instance, so the most recently woken SoundManager is the one other
        // code reaches.
        Instance = this;
        LoadData();
        ListSliceSounds = new List<AudioClip>();
        ListSliceSounds.Add(Resources.Load("Sounds/slice_01") as AudioClip);
        ListSliceSounds.Add(Resources.Load("Sounds/slice_02") as AudioClip);
        ListSliceSounds.Add(Resources.Load("Sounds/slice_03") as AudioClip);

        ListBreakSounds = new List<AudioClip>();
        ListBreakSounds.Add(Resources.Load("Sounds/break_01") as AudioClip);
        ListBreakSounds.Add(Resources.Load("Sounds/break_02") as AudioClip);
        ListBreakSounds.Add(Resources.Load("Sounds/break_03") as AudioClip);
        WinSound = Resources.Load("Sounds/win") as AudioClip;
        LoseSound = Resources.Load("Sounds/lose") as AudioClip;
        UISelectSound = Resources.Load("Sounds/UI_select") as AudioClip;
        UIMoveSound = Resources.Load("Sounds/UI_move") as AudioClip;
        UICancelSound = Resources.Load("Sounds/UI_cancel") as AudioClip;
        BreakStarSound = Resources.Load("Sounds/BreakStarSound") as AudioClip;
        StartChargeSound = Resources.Load("Sounds/StartCharge") as AudioClip;
        EndChargeSound = Resources.Load("Sounds/EndCharge") as AudioClip;
        StopChargingSound();
    }


    void Start()
    {
        // Runs in Start so the preferences read in Awake are already in place when the music is
        // updated.
        BackgroundMusicManager.Instance.UpdateMusic();
    }
    #region load data

    public void LoadData()
    {
        // Only the effects key is tested. When it exists both flags are read; otherwise both
        // default to on.
        if (PlayerPrefs.HasKey("SoundEffect"))
        {
            IsPlaySoundEffects = (PlayerPrefs.GetInt("SoundEffect") == (int)SOUND_PREFERENCE.ON);
            IsPlayBackgroundMusic = PlayerPrefs.GetInt("BackgroundMusic") == (int)SOUND_PREFERENCE.ON;
        }
        else
        {
            IsPlaySoundEffects = true;
            IsPlayBackgroundMusic = true;
        }


    }

    /// <summary>
    /// Writes both flags as SOUND_PREFERENCE values under the same keys that LoadData reads.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetInt("SoundEffect", IsPlaySoundEffects ? (int)SOUND_PREFERENCE.ON : (int)SOUND_PREFERENCE.OFF);
        PlayerPrefs.SetInt("BackgroundMusic", IsPlayBackgroundMusic ? (int)SOUND_PREFERENCE.ON : (int)SOUND_PREFERENCE.OFF);
    }
    #endregion

    public void Play(SOUND sound_type)
    {
        if (!IsPlaySoundEffects)
        {
            return;
        }
        // Every effect shares this source, so starting one replaces the clip and cuts off whatever
        // was playing.
        AudioSource audio_source = gameObject.GetComponent<AudioSource>();
        audio_source.loop = false;
        if (sound_type == SOUND.SLIDE_SOUND)
        {
            // The integer Random.Range excludes 100000, and the remainder picks among the three
            // clips loaded in Awake; for example, 41 % 3 = 2 selects slice_03.
            int index = Random.Range(0, 100000) % ListSliceSounds.Count;
            audio_source.clip = ListSliceSounds[index];
        }
        else if (sound_type == SOUND.BREAK_SOUND)
        {
            int index = Random.Range(0, 100000) % ListBreakSounds.Count;
            audio_source.clip = ListBreakSounds[index];
        }
        else if (sound_type == SOUND.UI_SELECT_SOUND)
        {
            audio_source.clip = UISelectSound;
        }
        else if (sound_type == SOUND.UI_MOVE_SOUND)
        {
            audio_source.clip = UIMoveSound;
        }
        else if (sound_type == SOUND.UI_CANCEL_SOUND)
        {
            audio_source.clip = UICancelSound;
        }
        else if (sound_type == SOUND.WIN_SOUND)
        {
            audio_source.clip = WinSound;
        }
        else if (sound_type == SOUND.LOSE_SOUND)
        {
            audio_source.clip = LoseSound;
        }
        else if (sound_type == SOUND.BREAK_STAR_SOUND)
        {
            audio_source.clip = BreakStarSound;
        }
        else if (sound_type == SOUND.START_CHARGE)
        {
            audio_source.clip = StartChargeSound;
        }else if(sound_type == SOUND.CHARGING){
			// Returns early so the shared source keeps its current clip and the charging sound
			// plays alongside it.
			ChargingSound.Play();
			return;
		}
        else if (sound_type == SOUND.END_CHARGE)
        {
            // The charge sound is stopped before the end clip starts, so the two do not overlap.
            StopChargingSound();
            audio_source.clip = EndChargeSound;
        }
        
        // A SOUND value that matches no branch replays whatever clip the source last held.
        audio_source.Play();
    }

    public void StopChargingSound(){
        ChargingSound.Stop();
    }


}
