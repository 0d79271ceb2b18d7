/*
 * Plays the game's music and sound effects through a fixed set of AudioSources: four soundtrack
 * sources (menu, gameplay intro, gameplay loop, pause) and three effect sources (left ball, right
 * ball, generic). Other scripts call the public Play methods, and each fade method starts a
 * coroutine that changes a source's volume once per frame over fadeInTime or fadeOutTime seconds.
 * FixedUpdate counts unpaused gameplay time in timer and, past 23 seconds, stops the intro source
 * and starts the loop source. The flags pause, enteredInLoop, gameplaySoundtrackStarted and
 * isAudioMuted are shared by all of these, so most fade methods both read and reset them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AudioController : MonoBehaviour
{
    [Header("AudioClip SoundTracks")]
    public AudioClip soundtrackMenu;
    public AudioClip soundtrackGameplay;
    public AudioClip soundtrackGameplayLoop;
    public AudioClip soundtrackPause;

    [Header("AudioSource SoundTracks")]
    public AudioSource audioSourceSoundtrack1;
    public AudioSource audioSourceSoundtrack2;
    public AudioSource audioSourceSoundtrack2Loop;
    public AudioSource audioSourceSoundtrack3;


    [Header("AudioClip SoundEffects Gameplay")]
    public AudioClip jump;
    /// <summary>
    /// Passed as the volumeScale of PlayOneShot, which multiplies the source's own volume; muting
    /// sets that source volume to 0 or 1.
    /// </summary>
    [Range(0f, 1f)] public float jumpVolume;

    public AudioClip landing;
    [Range(0f, 1f)] public float landingVolume;

    public AudioClip makePoint;
    [Range(0f, 1f)] public float makePointVolume;

    public AudioClip wrongBlock;
    /// <summary>
    /// Unlike the other effect scales, this range allows up to 2, so the wrong-block clip can be
    /// scaled above its source volume.
    /// </summary>
    [Range(0f, 2f)] public float wrongBlockVolume;

    public AudioClip ballShaking;
    [Range(0f, 1f)] public float ballShakingVolume;

    public AudioClip missedBlock;
    [Range(0f, 1f)] public float missedBlockVolume;

    public AudioClip enemySmiles;
    [Range(0f, 1f)] public float enemySmilesVolume;

    public AudioClip eyesBlink;
    [Range(0f, 1f)] public float eyesBlinkVolume;

    public AudioClip ballDestruction;
    [Range(0f, 1f)] public float ballDestructionVolume;

    public AudioClip revive;
    [Range(0f, 1f)] public float reviveVolume;

    public AudioClip reviveCollision;
    [Range(0f, 1f)] public float reviveCollisionVolume;

    public AudioClip reviveBoost;
    [Range(0f, 1f)] public float reviveBoostVolume;

    public AudioClip newRecordInGame;
    [Range(0f, 1f)] public float newRecordInGameVolume;


    [Header("AudioClip SoundEffects UI")]
    public AudioClip uiButtonTap;
    [Range(0f, 1f)] public float uiButtonTapVolume;

    public AudioClip showOptionsMenu;
    [Range(0f, 1f)] public float showOptionsMenuVolume;

    public AudioClip closeOptionsMenu;
    [Range(0f, 1f)] public float closeOptionsMenuVolume;

    public AudioClip newRecordInUi;
    [Range(0f, 1f)] public float newRecordInUiVolume;

    public AudioClip scoreTextAppears;
    [Range(0f, 1f)] public float scoreTextAppearsVolume;

    public AudioClip voiceOverTallera;
    [Range(0f, 1f)] public float voiceOverTalleraVolume;

    public AudioClip voiceOverAle;
    [Range(0f, 1f)] public float voiceOverAleVolume;

    public AudioClip voiceOverElmerix;
    [Range(0f, 1f)] public float voiceOverElmerixVolume;

    [Header("AudioSource SoundEffects")]
    public AudioSource audioSourceSoundEffectsBallLeft;
    public AudioSource audioSourceSoundEffectsBallRight;

    public AudioSource audioSourceSoundEffectsGeneric;

    [Header("Buttons")]
    public GameObject muteButtonMainMenu;
    public GameObject audioActivatedMainMenu;
    public GameObject audioMutedMainMenu;

    public GameObject muteButtonPause;
    public GameObject audioActivatedPause;
    public GameObject audioMutedPause;

    /// <summary>
    /// True while muted. MuteButtonController flips it together with all source volumes and icons,
    /// whereas setIsMuted changes only the flag.
    /// </summary>
    public bool isAudioMuted;
    public GameObject pauseCanvas;
    public Animator canvasesAnimator;

    /// <summary>
    /// Length in seconds of every fade; a value of 0 skips the coroutine and sets the end volume at
    /// once.
    /// </summary>
    public float fadeOutTime;
    public float fadeInTime;
    /// <summary>
    /// Seconds of unpaused gameplay music counted by FixedUpdate; set back to 0 by the menu fade-in
    /// and the gameplay fade-in.
    /// </summary>
    public float timer;

    /// <summary>
    /// Set for the paused, menu and game-over states. It stops FixedUpdate from counting or
    /// switching to the loop, and the pause fade coroutines quit early once it no longer matches
    /// their direction.
    /// </summary>
    bool pause;
    /// <summary>
    /// True once FixedUpdate has switched from the intro source to the loop source; the pause fades
    /// use it to pick which of the two to act on.
    /// </summary>
    bool enteredInLoop;
    /// <summary>
    /// Gates the timer in FixedUpdate; set by the gameplay fade-ins and cleared by the menu and
    /// game-over fade-ins.
    /// </summary>
    bool gameplaySoundtrackStarted;
    /// <summary>
    /// Handle to the running menu fade-out, so the menu and game-over fade-ins can stop it before
    /// it lowers or stops the restarted menu track.
    /// </summary>
    IEnumerator menuFadeOut;

    // Start is called before the first frame update
    void Start()
    {
        
        PlaySoundtrackMenu();

        enteredInLoop = false;
        pause = false;

        gameplaySoundtrackStarted = false;

        // Starts unmuted and hides both muted-state icons.
        isAudioMuted = false;
        audioMutedMainMenu.SetActive(false);
        audioMutedPause.SetActive(false);


        // Binds each soundtrack clip to its own source; the methods below only Play, Stop, Pause
        // or fade these sources and never reassign a clip.
        audioSourceSoundtrack1.clip = soundtrackMenu;
        audioSourceSoundtrack2.clip = soundtrackGameplay;
        audioSourceSoundtrack2Loop.clip = soundtrackGameplayLoop;
        audioSourceSoundtrack3.clip = soundtrackPause;
    }

    /// <summary>
    /// Each effect method fires its clip as a one-shot on the left-ball, right-ball or generic
    /// source with the clip's own volume scale, so effects overlapping on one source all play
    /// without cutting each other off.
    /// </summary>
    public void PlayAudioJumpBallLeft()
    {
        audioSourceSoundEffectsBallLeft.PlayOneShot(jump, jumpVolume);
    }
    public void PlayAudioJumpBallRight()
    {
        audioSourceSoundEffectsBallRight.PlayOneShot(jump, jumpVolume);
    }
    public void PlayAudioLandingBallLeft()
    {
        audioSourceSoundEffectsBallLeft.PlayOneShot(landing, landingVolume);
    }
    public void PlayAudioLandingBallRight()
    {
        audioSourceSoundEffectsBallRight.PlayOneShot(landing, landingVolume);
    }
    public void PlayAudioPointBallLeft()
    {
        audioSourceSoundEffectsBallLeft.PlayOneShot(makePoint, makePointVolume);
    }
    public void PlayAudioPointBallRight()
    {
        audioSourceSoundEffectsBallRight.PlayOneShot(makePoint, makePointVolume);
    }
    public void PlayAudioWrongBlockBallLeft()
    {
        audioSourceSoundEffectsBallLeft.PlayOneShot(wrongBlock, wrongBlockVolume);
    }
    public void PlayAudioBallShakingLeft()
    {
        audioSourceSoundEffectsBallLeft.PlayOneShot(ballShaking, ballShakingVolume);
    }
    public void PlayAudioWrongBlockBallRight()
    {
        audioSourceSoundEffectsBallRight.PlayOneShot(wrongBlock, wrongBlockVolume);
    }
    public void PlayAudioBallShakingRight()
    {
        audioSourceSoundEffectsBallRight.PlayOneShot(ballShaking, ballShakingVolume);
    }
    public void PlayMissedBlock()
    {
        audioSourceSoundEffectsGeneric.PlayOneShot(missedBlock, missedBlockVolume);
    }
    public void PlayAudioEnemySmiles()
    {
        audioSourceSoundEffectsGeneric.PlayOneShot(enemySmiles, enemySmilesVolume);
    }
    public void PlayAudioEyesBlinkBallLeft()
    {
        audioSourceSoundEffectsBallLeft.PlayOneShot(eyesBlink, eyesBlinkVolume);
    }
    public void PlayAudioEyesBlinkBallRight()
    {
        audioSourceSoundEffectsBallRight.PlayOneShot(eyesBlink, eyesBlinkVolume);
    }
    public void PlayAudioBallDestructionBallLeft()
    {
        audioSourceSoundEffectsBallLeft.PlayOneShot(ballDestruction, ballDestructionVolume);
    }
    public void PlayAudioBallDestructionBallRight()
    {
        audioSourceSoundEffectsBallRight.PlayOneShot(ballDestruction, ballDestructionVolume);
    }
    public void PlayAudioRevive()
    {
        audioSourceSoundEffectsGeneric.PlayOneShot(revive, reviveVolume);
    }
    public void PlayAudioReviveCollision()
    {
        audioSourceSoundEffectsGeneric.PlayOneShot(reviveCollision, reviveCollisionVolume);
    }
    public void PlayAudioReviveBoost()
    {
        audioSourceSoundEffectsGeneric.PlayOneShot(reviveBoost, reviveBoostVolume);
    }
    public void PlayAudioNewRecordInGame()
    {
        audioSourceSoundEffectsGeneric.PlayOneShot(newRecordInGame, newRecordInGameVolume);
    }

    public void PlayAudioUiButtonTap()
    {
        audioSourceSoundEffectsGeneric.PlayOneShot(uiButtonTap, uiButtonTapVolume);
    }
    public void PlayAudioShowOptionsMenu()
    {
        audioSourceSoundEffectsGeneric.PlayOneShot(showOptionsMenu, showOptionsMenuVolume);
    }
    public void PlayAudioCloseOptionsMenu()
    {
        audioSourceSoundEffectsGeneric.PlayOneShot(closeOptionsMenu, closeOptionsMenuVolume);
    }
    public void PlayAudioNewRecordInUI()
    {
        audioSourceSoundEffectsGeneric.PlayOneShot(newRecordInUi, newRecordInUiVolume);
    }
    public void PlayAudioScoreTextAppears()
    {
        audioSourceSoundEffectsGeneric.PlayOneShot(scoreTextAppears, scoreTextAppearsVolume);
    }
    public void PlayAudioVoiceOverTallera()
    {
        audioSourceSoundEffectsGeneric.PlayOneShot(voiceOverTallera, voiceOverTalleraVolume);
    }
    public void PlayAudioVoiceOverAle()
    {
        audioSourceSoundEffectsGeneric.PlayOneShot(voiceOverAle, voiceOverAleVolume);
    }
    public void PlayAudioVoiceOverElmerix()
    {
        audioSourceSoundEffectsGeneric.PlayOneShot(voiceOverElmerix, voiceOverElmerixVolume);
    }

    public void PlaySoundtrackMenu()
    {
        audioSourceSoundtrack1.Play();
    }

    public void StopSoundtrackMenu()
    {
        audioSourceSoundtrack1.Stop();
    }

    public void PauseSoundtrackMenu()
    {
        audioSourceSoundtrack1.Pause();
    }

    public void UnPauseSoundtrackMenu()
    {
        audioSourceSoundtrack1.UnPause();
    }

    /// <summary>
    /// When muted the menu track is stopped at once instead of faded. With fadeOutTime 0 it is only
    /// set to volume 0 and keeps playing.
    /// </summary>
    public void PlaySoundtrackMenuFadeOut()
    {
        if (isAudioMuted)
        {
            audioSourceSoundtrack1.Stop();
        }
        else if (!isAudioMuted)
        {

            if (fadeOutTime == 0)
            {
                audioSourceSoundtrack1.volume = 0;
                return;
            }
            // Stores the coroutine in menuFadeOut so a later menu or game-over fade-in can cancel
            // it.
            StartCoroutine(menuFadeOut = _PlaySoundtrackMenuFadeOut());
        }
    }

    /// <summary>
    /// Volume falls linearly toward 0: with fadeOutTime 2, after 0.5 s t is 1.5 and the volume is
    /// 0.75. Muting partway through only skips the volume writes, so the track is still stopped
    /// when t runs out.
    /// </summary>
    IEnumerator _PlaySoundtrackMenuFadeOut()
    {
        // Audio fade
        float t = fadeOutTime;
        while (t > 0)
        {
            yield return null;
            t -= Time.deltaTime;

            if (!isAudioMuted) audioSourceSoundtrack1.volume = t / fadeOutTime;
        }

        audioSourceSoundtrack1.Stop();

        yield break;
    }

    /// <summary>
    /// Returns to the menu music. Clearing gameplaySoundtrackStarted and timer and setting pause
    /// keep FixedUpdate from counting or starting the loop, and the loop source is stopped here. A
    /// running menu fade-out is cancelled first so it cannot stop the menu track that is about to
    /// restart.
    /// </summary>
    public void PlaySoundtrackMenuFadeIn()
    {
        gameplaySoundtrackStarted = false;

        timer = 0;

        enteredInLoop = false;

        pause = true;
        audioSourceSoundtrack2Loop.Stop();
        if (menuFadeOut != null) StopCoroutine(menuFadeOut);

        // While muted the track plays without a fade and stays at the volume 0 that muting set.
        if (isAudioMuted)
        {
            audioSourceSoundtrack1.Play();
        }
        else if (!isAudioMuted)
        {
            audioSourceSoundtrack1.Play();
            // With a zero fade time the menu track plays at once at full volume.
            if (fadeInTime == 0)
            {
                audioSourceSoundtrack1.volume = 1;
                return;
            }
            StartCoroutine(_PlaySoundtrackMenuFadeIn());
        }
    }

    /// <summary>
    /// Same steps as PlaySoundtrackMenuFadeIn, except that timer keeps its value and the loop
    /// source is not stopped here.
    /// </summary>
    public void PlaySoundtrackGameOverFadeIn()
    {

        gameplaySoundtrackStarted = false;

       
        enteredInLoop = false;

        pause = true;
        if (menuFadeOut != null) StopCoroutine(menuFadeOut);

        if (isAudioMuted)
        {
            audioSourceSoundtrack1.Play();
        }
        else if (!isAudioMuted)
        {
            audioSourceSoundtrack1.Play();
            if (fadeInTime == 0)
            {
                audioSourceSoundtrack1.volume = 1;
                return;
            }
            StartCoroutine(_PlaySoundtrackMenuFadeIn());
        }
    }

    /// <summary>
    /// Sets the volume to 1 - t / fadeInTime: with fadeInTime 2, after 0.5 s the volume is 0.25.
    /// Whatever the volume was before, the first value written is about Time.deltaTime /
    /// fadeInTime.
    /// </summary>
    IEnumerator _PlaySoundtrackMenuFadeIn()
    {
        // Audio fade
        float t = fadeInTime;
        while (t > 0)
        {
            yield return null;
            // Checked before each write so the ramp never raises a source after mute; the volume
            // stays at the 0 that muting set.
            if (isAudioMuted) yield break;
            t -= Time.deltaTime;
            audioSourceSoundtrack1.volume = 1 - t / fadeInTime;
        }

        yield break;
    }

    public void PlaySoundtrackGameplay()
    {
        audioSourceSoundtrack2.Play();

    }

    public void StopSoundtrackGameplay()
    {
        audioSourceSoundtrack2.Stop();
    }

    public void PauseSoundtrackGameplay()
    {
        audioSourceSoundtrack2.Pause();
    }

    public void UnPauseSoundtrackGameplay()
    {
        audioSourceSoundtrack2.UnPause();
    }

    /// <summary>
    /// Muted and zero-time cases match the menu fade-out. This coroutine is not stored, so no
    /// method here can cancel it.
    /// </summary>
    public void PlaySoundtrackGameplayFadeOut()
    {
        if (isAudioMuted)
        {
            audioSourceSoundtrack2.Stop();
        }
        else if (!isAudioMuted)
        {
            if (fadeOutTime == 0)
            {
                audioSourceSoundtrack2.volume = 0;
                return;
            }
            StartCoroutine(_PlaySoundtrackGameplayFadeOut());
        }
    }

    IEnumerator _PlaySoundtrackGameplayFadeOut()
    {
        // Audio fade
        float t = fadeOutTime;
        while (t > 0)
        {
            yield return null;
            t -= Time.deltaTime;

            if (!isAudioMuted) audioSourceSoundtrack2.volume = t / fadeOutTime;
        }

        audioSourceSoundtrack2.Stop();

        yield break;
    }

    /// <summary>
    /// Restarts the gameplay music from the intro. Both gameplay sources are stopped, the loop
    /// source is put back to volume 1 ready for its later start, and timer restarts at 0, so
    /// FixedUpdate switches to the loop after another 23 counted seconds.
    /// </summary>
    public void PlaySoundtrackGameplayFadeIn()
    {
        pause = false;

        gameplaySoundtrackStarted = true;
        enteredInLoop = false;

        timer = 0;
        audioSourceSoundtrack2.Stop();
        audioSourceSoundtrack2Loop.Stop();
        audioSourceSoundtrack2Loop.volume = 1;

        if (isAudioMuted)
        {
            audioSourceSoundtrack2.Play();
        }
        else if (!isAudioMuted)
        {
            audioSourceSoundtrack2.Play();
            if (fadeInTime == 0)
            {
                audioSourceSoundtrack2.volume = 1;
                return;
            }
            StartCoroutine(_PlaySoundtrackGameplayFadeIn());
        }

    }

    IEnumerator _PlaySoundtrackGameplayFadeIn()
    {
        // Audio fade
        float t = fadeInTime;
        while (t > 0)
        {
            yield return null;
            if (isAudioMuted) yield break;
            t -= Time.deltaTime;
            audioSourceSoundtrack2.volume = 1 - t / fadeInTime;
        }

        yield break;
    }

    /// <summary>
    /// Entering pause: pause is set first so FixedUpdate stops counting and any running pause
    /// fade-in quits. Then whichever gameplay source is current, chosen by enteredInLoop, is faded
    /// and paused. With fadeOutTime 0 the source is silenced but left playing.
    /// </summary>
    public void PlaySoundtrackGameplayFadeOutForPause()
    {
        pause = true;
        if (!enteredInLoop)
        {
            if (isAudioMuted)
            {
                audioSourceSoundtrack2.Pause();
            }
            else if (!isAudioMuted)
            {
                if (fadeOutTime == 0)
                {
                    audioSourceSoundtrack2.volume = 0;
                    return;
                }
                StartCoroutine(_PlaySoundtrackGameplayFadeOutForPause());
            }
        }
        else if(enteredInLoop)
        {
            if (isAudioMuted)
            {
                audioSourceSoundtrack2Loop.Pause();
            }
            else if (!isAudioMuted)
            {
                if (fadeOutTime == 0)
                {
                    audioSourceSoundtrack2Loop.volume = 0;
                    return;
                }
                StartCoroutine(_PlaySoundtrackGameplayLoopFadeOutForPause());
            }
        }
        
    }

    /// <summary>
    /// Quits without pausing if pause was cleared during the fade, so a quick resume is not undone
    /// when this coroutine finishes late.
    /// </summary>
    IEnumerator _PlaySoundtrackGameplayFadeOutForPause()
    {
        // Audio fade
        float t = fadeOutTime;
        while (t > 0)
        {
            yield return null;
            if (!pause) yield break;
            t -= Time.deltaTime;

            if (!isAudioMuted) audioSourceSoundtrack2.volume = t / fadeOutTime;
        }

        audioSourceSoundtrack2.Pause();

        yield break;
    }

     /// <summary>
     /// Same as the coroutine above, applied to the loop source.
     /// </summary>
     IEnumerator _PlaySoundtrackGameplayLoopFadeOutForPause()
    {
        // Audio fade
        float t = fadeOutTime;
        while (t > 0)
        {
            yield return null;
            if (!pause) yield break;
            t -= Time.deltaTime;

            if (!isAudioMuted) audioSourceSoundtrack2Loop.volume = t / fadeOutTime;
        }

        audioSourceSoundtrack2Loop.Pause();

        yield break;
    }

    /// <summary>
    /// Leaving pause: clearing pause lets FixedUpdate count again and makes any running pause
    /// fade-out quit. Setting gameplaySoundtrackStarted keeps the timer counting.
    /// </summary>
    public void PlaySoundtrackGameplayFadeInForPause()
    {

        pause = false;
        gameplaySoundtrackStarted = true;
        if (!enteredInLoop)
        {
            if (isAudioMuted)
            {
                audioSourceSoundtrack2.UnPause();
            }
            else if (!isAudioMuted)
            {
                // Volume goes to 0 before unpausing, so the ramp starts from silence rather than
                // from wherever the fade-out stopped.
                audioSourceSoundtrack2.volume = 0;
                if (fadeInTime == 0)
                {
                    audioSourceSoundtrack2.UnPause();
                    audioSourceSoundtrack2.volume = 1;
                    return;
                }
                StartCoroutine(_PlaySoundtrackGameplayFadeInForPause());
            }
        }
        else if(enteredInLoop)
        {
            if (isAudioMuted)
            {
                audioSourceSoundtrack2Loop.UnPause();
            }
            else if (!isAudioMuted)
            {
                audioSourceSoundtrack2Loop.volume = 0;
                if (fadeInTime == 0)
                {
                    audioSourceSoundtrack2Loop.UnPause();
                    audioSourceSoundtrack2Loop.volume = 1;
                    return;
                }
                StartCoroutine(_PlaySoundtrackGameplayLoopFadeInForPause());
            }
        }

    }

    /// <summary>
    /// Unpauses at the top of every pass so the source is playing while the ramp runs. It quits on
    /// mute or on a new pause and leaves the volume wherever it had reached.
    /// </summary>
    IEnumerator _PlaySoundtrackGameplayFadeInForPause()
    {
        // Audio fade
        float t = fadeInTime;
        while (t > 0)
        {
            audioSourceSoundtrack2.UnPause();
            yield return null;
            if (isAudioMuted || pause) yield break;
            t -= Time.deltaTime;
            audioSourceSoundtrack2.volume = 1 - t / fadeInTime;
        }

        yield break;
    }

     IEnumerator _PlaySoundtrackGameplayLoopFadeInForPause()
    {
        // Audio fade
        float t = fadeInTime;
        while (t > 0)
        {
            audioSourceSoundtrack2Loop.UnPause();
            yield return null;
            if (isAudioMuted || pause) yield break;
            t -= Time.deltaTime;
            audioSourceSoundtrack2Loop.volume = 1 - t / fadeInTime;
        }

        
        yield break;
    }

    public void PlaySoundtrackGameplayLoop()
    {
        audioSourceSoundtrack2Loop.Play();

    }

    public void StopSoundtrackGameplayLoop()
    {
        audioSourceSoundtrack2Loop.Stop();
    }

    public void PauseSoundtrackGameplayLoop()
    {
        audioSourceSoundtrack2Loop.Pause();
    }

    public void UnPauseSoundtrackGameplayLoop()
    {
        audioSourceSoundtrack2Loop.UnPause();
    }
    
    /// <summary>
    /// Play starts the pause track from its beginning. Unlike the gameplay fades, this method
    /// neither reads nor changes the pause flags.
    /// </summary>
    public void PlaySoundtrackPauseFadeIn()
    {

        if (isAudioMuted)
        {
            audioSourceSoundtrack3.Play();
        }
        else if (!isAudioMuted)
        {
            audioSourceSoundtrack3.Play();
            if (fadeInTime == 0)
            {
                audioSourceSoundtrack3.volume = 1;
                return;
            }
            StartCoroutine(_PlaySoundtrackPauseFadeIn());
        }

    }

    IEnumerator _PlaySoundtrackPauseFadeIn()
    {
        // Audio fade
        float t = fadeInTime;
        while (t > 0)
        {
            yield return null;
            if (isAudioMuted) yield break;
            t -= Time.deltaTime;
            audioSourceSoundtrack3.volume = 1 - t / fadeInTime;
        }

        yield break;
    }

    /// <summary>
    /// Same muted and zero-time handling as the other fade-outs, applied to the pause track.
    /// </summary>
    public void PlaySoundtrackPauseFadeOut()
    {
        if (isAudioMuted)
        {
            audioSourceSoundtrack3.Stop();
        }
        else if (!isAudioMuted)
        {
            if (fadeOutTime == 0)
            {
                audioSourceSoundtrack3.volume = 0;
                return;
            }
            StartCoroutine(_PlaySoundtrackPauseFadeOut());
        }
    }

    IEnumerator _PlaySoundtrackPauseFadeOut()
    {
        // Audio fade
        float t = fadeOutTime;
        while (t > 0)
        {
            yield return null;
            t -= Time.deltaTime;

            if (!isAudioMuted) audioSourceSoundtrack3.volume = t / fadeOutTime;
        }

        audioSourceSoundtrack3.Stop();

        yield break;
    }

    /// <summary>
    /// Toggles mute by forcing every source to volume 0 or 1. Fades write no volume while muted, so
    /// a mute made during a fade holds.
    /// </summary>
    public void MuteButtonController()
    {
        // Unmuting puts every source back to 1, including sources a fade had left lower. The
        // pause-menu icon is animated on animator layer 1 only while pauseCanvas is active.
        if (isAudioMuted == true)
        {
            audioSourceSoundtrack1.volume = 1;
            audioSourceSoundtrack2.volume = 1;
            audioSourceSoundtrack2Loop.volume = 1;
            audioSourceSoundtrack3.volume = 1;
            audioSourceSoundEffectsBallLeft.volume = 1;
            audioSourceSoundEffectsBallRight.volume = 1;
            audioSourceSoundEffectsGeneric.volume = 1;
            audioActivatedMainMenu.SetActive(true);
            audioMutedMainMenu.SetActive(false);
            if(pauseCanvas.activeSelf)
            {
                canvasesAnimator.Play("MuteButtonAppears", 1);
            }
            isAudioMuted = false;
        }
        else if (isAudioMuted == false)
        {
            // Muting zeroes every source. Running fade-ins quit on their next frame, while
            // fade-outs keep counting down to their Stop or Pause.
            audioSourceSoundtrack1.volume = 0;
            audioSourceSoundtrack2.volume = 0;
            audioSourceSoundtrack2Loop.volume = 0;
            audioSourceSoundtrack3.volume = 0;
            audioSourceSoundEffectsBallLeft.volume = 0;
            audioSourceSoundEffectsBallRight.volume = 0;
            audioSourceSoundEffectsGeneric.volume = 0;
            audioActivatedMainMenu.SetActive(false);
            audioMutedMainMenu.SetActive(true);
            isAudioMuted = true;
            if(pauseCanvas.activeSelf)
            {
                canvasesAnimator.Play("MuteButtonDisappears", 1);
            }
        }
    }

    /// <summary>
    /// Sets the flag alone; source volumes and icons are not touched.
    /// </summary>
    public void setIsMuted(bool isMuted)
    {
        isAudioMuted = isMuted;
    }
    public bool isMuted()
    {
        return isAudioMuted;
    }

    /// <summary>
    /// Runs on the physics step, where Time.deltaTime returns the fixed timestep, so timer grows by
    /// one step per call while gameplay music is unpaused.
    /// </summary>
    private void FixedUpdate()
    {
        if (!pause && gameplaySoundtrackStarted)
        {

            timer += Time.deltaTime;
        }
        // Once more than 23 counted seconds have passed, the intro is swapped for the loop a
        // single time. enteredInLoop stops this from repeating until a fade-in clears it, and the
        // loop starts at volume 0 when muted so the mute holds.
        if (timer > 23f && !enteredInLoop && !pause)
        {
            enteredInLoop = true;

            StopSoundtrackGameplay();
            if (isAudioMuted)
            {
                audioSourceSoundtrack2Loop.volume = 0;
                PlaySoundtrackGameplayLoop();

            }
            if(!isAudioMuted) {
                audioSourceSoundtrack2Loop.volume = 1;
                PlaySoundtrackGameplayLoop(); 
            }
        }
    }
}
