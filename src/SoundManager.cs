/*
 * Owns the game's audio: Awake adds one AudioSource per sound to this object and starts the menu
 * music looping, and the object survives scene loads. In game, SetSoundtrack stores the level
 * name, and SetLoop pulls the next clip for it from LoopManager, plays it and schedules itself
 * again after the clip's length, so the music follows the same loop sequence the beats were built
 * from. SetMusic(false) returns to the menu music and stops that chain. Effect sounds play as
 * one-shots, and Mute or UnMute change the global listener volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    AudioSource musicSrc;
    AudioSource btnSound;
    AudioSource colSound;
    AudioSource rotateSound;
    AudioSource gameOverSound;
    AudioSource swipeSound;
    AudioSource countDownSound;

    public AudioClip menuClip;

    public AudioClip soundtrack_goldTeeth;
    public AudioClip soundtrack_sparks;
    public AudioClip soundtrack_fashionShopping;
    public AudioClip soundtrack_afterglow;

    public AudioClip buttonClick;
    public AudioClip collision;
    public AudioClip autoCollectPowerUp;
    public AudioClip slowMoPowerUp;
    public AudioClip rotate;
    public AudioClip gameOver;
    public AudioClip swipe;
    public AudioClip countdown;
    public AudioClip start;

    /// <summary>
    /// Name passed to LoopManager on every SetLoop; it has to be set through SetSoundtrack before
    /// the first SetLoop, since the empty default matches no soundtrack.
    /// </summary>
    string soundtrack = string.Empty;
    AudioClip currentClip;

    LoopManager loopManager;

    void Awake(){
        // SetMusic(true) puts currentClip on the music source, so before any SetLoop it would use
        // this gold teeth clip.
        currentClip = soundtrack_goldTeeth;

        musicSrc = gameObject.AddComponent<AudioSource>();
        musicSrc.clip = menuClip;
        musicSrc.volume = 0.3f;
        // Loop is never turned off later, so a clip keeps repeating if the SetNextLoop chain
        // stops.
        musicSrc.loop = true;
        musicSrc.Play();

        btnSound = gameObject.AddComponent<AudioSource>();
        btnSound.clip = buttonClick;
        btnSound.volume = 0.8f;

        colSound = gameObject.AddComponent<AudioSource>();
        colSound.clip = collision;
        colSound.volume = 1.0f;

        rotateSound = gameObject.AddComponent<AudioSource>();
        rotateSound.clip = rotate;
        rotateSound.volume = 0.3f;

        gameOverSound = gameObject.AddComponent<AudioSource>();
        gameOverSound.clip = gameOver;
        gameOverSound.volume = 0.8f;

        swipeSound = gameObject.AddComponent<AudioSource>();
        swipeSound.clip = swipe;
        swipeSound.volume = 1.0f;

        countDownSound = gameObject.AddComponent<AudioSource>();
        countDownSound.clip = countdown;
        countDownSound.volume = 0.8f;

        loopManager = FindObjectOfType<LoopManager>();
    }

    void Start()
    {   
        // Keeps the audio sources and any running loop chain alive across scene changes.
        DontDestroyOnLoad(gameObject);
        if (!Buttons.SoundEnabled)
        {
            Mute();
        }
    }

    public void SetMusic(bool ingame)
    {   
        if(ingame){
            // Only swaps the clip and volume; playback starts later through StartMusic or SetLoop.
            musicSrc.clip = currentClip;
            musicSrc.volume = 0.6f;
        } else{
            musicSrc.clip = menuClip;
            musicSrc.loop = true;
            musicSrc.volume = 0.3f;
            musicSrc.Play();
            // Stops the pending SetNextLoop coroutine so no game loop replaces the menu music.
            StopAllCoroutines();
        }
    }

    public void SetSoundtrack(string soundtrack){
        this.soundtrack = soundtrack;
    }

    public void SetLoop(){
        
        // Each call advances LoopManager's clip counter by one entry of its Sequence.
        currentClip = loopManager.GetNextClip(soundtrack);
        musicSrc.clip = currentClip;
        musicSrc.Play();
        StartCoroutine(SetNextLoop(soundtrack));
    }

    IEnumerator SetNextLoop(string soundtrack) {

        // Waits the clip's length in seconds, then chains to the next clip.
        yield return new WaitForSeconds(currentClip.length);
        SetLoop();
    }

    public void StartMusic(){
        SetLoop();
        ValidateSoundtrack();
        musicSrc.Play();
        
    }

    public void PauseMusic() {
        musicSrc.Pause();
    }

    public void UnPauseMusic() {
        musicSrc.UnPause();
    }

    /// <summary>
    /// If the game is running but the menu clip is still current, takes the level name from
    /// GameModeManager as the soundtrack.
    /// </summary>
    void ValidateSoundtrack() {
        bool gameRunning = FindObjectOfType<GameManager>().GameIsRunning;
        if (gameRunning && currentClip == menuClip) {
            string level = GameModeManager.level;
            SetSoundtrack(level);
        }
    }

    public void StopMusic() {
        musicSrc.Stop();
    }

    public void PlayButtonSound() {
        btnSound.PlayOneShot(buttonClick);
    }

    public void PlayCollisionSound (string name) {
        // Reassigns the clip only when it differs; an unrecognised name logs an error and replays
        // whichever clip was set last.
        if (name.Equals("sound_slowMotion") && colSound.clip != slowMoPowerUp) {
            colSound.clip = slowMoPowerUp;
        } else if (name.Equals("sound_autoCollect") && colSound.clip != autoCollectPowerUp) {
            colSound.clip = autoCollectPowerUp;
        } else if (name.Equals("sound_ball") && colSound.clip != collision) {
            colSound.clip = collision;
        } else if (name != "sound_slowMotion" && name != "sound_autoCollect" && name != "sound_ball") {
            Debug.LogError("UNGÜLTIGE PARAMETER");
        }
        colSound.PlayOneShot(colSound.clip);
    }

    public void PlayRotationSound() {
        rotateSound.PlayOneShot(rotate);
    }

    public void PlayGameOverSound() {
        gameOverSound.PlayOneShot(gameOver);
    }

    public void PlaySwipeSound() {
        // Plays the swipe 0.25 seconds later, at half volume, via Invoke by method name.
        Invoke("Swipe", 0.25f);

    }

    void Swipe() {
        swipeSound.PlayOneShot(swipe, 0.5f);
    }

    public void Mute() {
        // AudioListener.volume is global, so this silences every source in the scene, not only
        // this object's.
        AudioListener.volume = 0f;
    }

    public void UnMute() {
        AudioListener.volume = 1f;
    }

    public void PlayCountDownSound(string state) {
        if (state.Equals("counting")) {
            countDownSound.PlayOneShot(countdown);
        }
        else if (state.Equals("go")) {
            countDownSound.PlayOneShot(start);
        }
        else {
            Debug.LogError("UNGÜLTIGE PARAMETER");
        }

    }

    
}
