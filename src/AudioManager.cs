using UnityEngine;

public class AudioManager : MonoBehaviour {

    [Header("Sound Effect Player")]
    public GameObject audioPlayer;

    /// <summary>
    /// The fading speed of the background music when player dies
    /// </summary>
    [Range(0.1f, 1.0f)]
    [Header("Music Fade speed")]
    [Tooltip("The fading speed of the background music when player dies")]
    public float fadeSpeed = 0.5f;

    bool _beginFade;

    AudioSource _sfxSound;
    AudioSource _bgmSound;

    float _currentMusicTime;

    private void Awake()
    {
        // Registers with the game manager in Awake so other scripts can reach this instance before
        // any Start runs.
        GameManager.instance.audioManager = this;
    }

    // Use this for initialization
    void Start ()
    {
        DetectMusic();
	}
    
    // Update is called once per frame
    void Update () {
	    if(_beginFade)
        {
            GameManager.instance.audioManager.FadeAudioVol();
        }
	}

    /// <summary>
    /// Detects the background music
    /// </summary>
    public void DetectMusic()
    {
        // Background music is expected on the AudioSource attached to the main-camera-tagged
        // object; call again if that camera is replaced.
        _bgmSound = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
    }

    /// <summary>
    /// Play any SFX 
    /// </summary>
    /// <param name="soundFile"></param>
    public void PlaySound(string soundFile)
    {
        // Create Audio Component
        GameObject newAudio = Instantiate(audioPlayer);
        _sfxSound = newAudio.GetComponent<AudioSource>();

        // Set AudioClip
        _sfxSound.clip = Resources.Load<AudioClip>("Audio/" + soundFile);

        // Play Sound
        _sfxSound.PlayOneShot(_sfxSound.clip);

        // Apply Destroy Properties
        newAudio.AddComponent<DestroyBehaviour>();
        // The spawned player destroys itself after exactly the clip length, so each sound effect
        // cleans up its own object.
        newAudio.GetComponent<DestroyBehaviour>().SetDestroyProperties(DestroyBehaviour.DestroyTypes.TIMER, _sfxSound.clip.length,0f);
    }

    /// <summary>
    /// Fade the BGM
    /// </summary>
    public void FadeAudioVol()
    {
        if(_bgmSound.volume > 0.0f)
        {
            // Per-second fade: at fadeSpeed 0.5 a full-volume track reaches silence in about two
            // seconds.
            _bgmSound.volume -= Time.deltaTime * fadeSpeed;
        }else
        {
            // Clamps the small negative overshoot left by the last subtraction.
            _bgmSound.volume = 0.0f;
        }
    }

    /// <summary>
    /// Toggles Pause for music
    /// </summary>
    /// <param name="isGamePaused"></param>
    public void TogglePause(bool isGamePaused = false)
    {
        if (isGamePaused)
        {
            // Stop resets the playback position, so it is saved first and restored after Play on
            // resume.
            _currentMusicTime = _bgmSound.time;
            _bgmSound.Stop();
        }
        else
        {
            _bgmSound.Play();
            _bgmSound.time = _currentMusicTime;
        }
    }
    #region getter and setter
    /// <summary>
    /// Write-only; once set true the fade runs every frame until set false again.
    /// </summary>
    public bool BeginFade
    {
        set
        {
            _beginFade = value;
        }
    }

    #endregion getter and setters
}
