/*
 * Gives the UI simple public entry points that pass calls on to the global, game and audio
 * controllers, play named states on the canvas and ball animators, and start or stop the two
 * new-record particle effects. Most methods only pass the call on. The few with logic pick a
 * target from shared state: the tutorial flag, the mute flag or the reviving status. The
 * controller, animator and particle references must be assigned, since the methods use them
 * without checks.
 */
using System;
using UnityEngine;

public class UiManager : MonoBehaviour {

    [Header("Scripts")]
	public GlobalController globalControllerScript;       
    public AudioController audioControllerScript;            
    public GameController gameControllerScript;

    [Header("Animators")]
	public Animator canvasesAnimator;
	public Animator ballLeftAnimator;
	public Animator ballRightAnimator;

    [Header("Particles")]
	public ParticleSystem newRecordDeathScreenParticle;
	public ParticleSystem newRecordGameScreenParticle;

    /// <summary>
    /// Pausing both effects at start keeps them idle until one of the PlayNewRecord methods starts
    /// them.
    /// </summary>
    void Start() 
    { 
        newRecordDeathScreenParticle.Pause();
        newRecordGameScreenParticle.Pause();
    } 

    /// <summary>
    /// Any nonzero status marks reviving, and zero or below also shows the death-position object.
    /// For example, 1 sets reviving and leaves the marker alone, 0 clears reviving and shows the
    /// marker, and -1 sets reviving and shows the marker.
    /// </summary>
    public void SetIsReviving(int status)
    {
		globalControllerScript.isReviving = status != 0;
		// setta se sta revivendo per le animazioni, almeno quando torna al game controller non sa se deve teletrasportarlo in posizione iniziale o meno

        if(status <= 0) { gameControllerScript.whereYouAreDead.gameObject.SetActive(true); }
    }

    public void ShowLeaderboard(string id)
    {
        // Reaches the static VoxelManager instance, so that object must have run its Awake first.
        VoxelManager.instance.ShowLeaboardWithNative(id);
    }

	public void ChangeSceneCalled(string canvas)
    {
        if (globalControllerScript.tutorialFromStart && canvas.Equals("MainMenu_Canvas") )
        {
            // The flag is cleared before the tutorial starts, so only the first request for the
            // main menu is sent to the game canvas. Later requests and any other canvas pass
            // straight through.
            globalControllerScript.tutorialFromStart = false; // quando è la prima possibilità e si preme il tasto play o si è premuto il exit il tutorial deve partire
            globalControllerScript.ShowFirstTutorial();

            globalControllerScript.ChangeCanvasByString("Game_Canvas");
        }
        else 
        {
            globalControllerScript.ChangeCanvasByString(canvas);
        }
    }

    public void PlayAnimationFromCanvases(string animationToPlay)
    {
        canvasesAnimator.Play(animationToPlay);
    }

    // Chiama la funzione play in global
    public void CallPlayMethod()
    {
        globalControllerScript.Play(true);
    }

    public void CallPlayAndRestoreReviveSpeedMethod()
    {
        gameControllerScript.PlayAndRestoreReviveSpeed();
    }

    public void CallPlayBoostReviveMethod()
    {
        gameControllerScript.PlayBoostRevive();
    }

    public void CallPauseScreenAppears()
    {
        canvasesAnimator.Play("PauseScreenAppearsAudioActivated");
    }

    public void SetCounterToMethod(int time)
    {
        globalControllerScript.SetCounterTo(time);
    }
    // Chiama la funzione back in global
    public void CallBackMethod()
    {
        globalControllerScript.Back(true);
    }

    public void CallStartOrStopMatchMethod()
    {
        globalControllerScript.StartOrStopMatch(true);
    }

    public void CallPlaySoundtrackGameplayFadeInForPause()
    {
        audioControllerScript.PlaySoundtrackGameplayFadeInForPause();
    }

    public void CallPlaySoundtrackMenuFadeOut()
    {
        audioControllerScript.PlaySoundtrackMenuFadeOut();
    }
    public void CallPlaySoundtrackPauseFadeOut()
    {
        audioControllerScript.PlaySoundtrackPauseFadeOut();
    }
    
    public void CallPlayAnimationMuteButton()
    {
        // Both mute-button animations play on animator layer 1. The state is picked from the
        // current mute flag: the button appears when audio is not muted.
        if (!audioControllerScript.isAudioMuted)
            canvasesAnimator.Play("MuteButtonAppears",1);
        else if (audioControllerScript.isAudioMuted)
            canvasesAnimator.Play("MuteButtonDisappears",1);
    }
    
    public void CallPlayAnimationMuteButtonReturnToGame()
    {
        if (!audioControllerScript.isAudioMuted)
            canvasesAnimator.Play("MuteButtonActiveReturnToGame",1);
        else if (audioControllerScript.isAudioMuted)
            canvasesAnimator.Play("MuteButtonDeactiveReturnToGame",1);
    }

    public void PlayNewRecordDeathScreenParticle()
    {
         // Stopping before playing makes each call begin a fresh emission cycle instead of
         // continuing one already running.
         StopNewRecordDeathScreenParticle();
         newRecordDeathScreenParticle.Play();
    }

    public void PlayNewRecordGameScreenParticle()
    {
        StopNewRecordGameScreenParticle();
        newRecordGameScreenParticle.Play();
    }

    public void StopNewRecordDeathScreenParticle()
    {
        newRecordDeathScreenParticle.Stop();
    }

    public void StopNewRecordGameScreenParticle()
    {
        newRecordGameScreenParticle.Stop();
    }

    public void CallPlayAudioShowOptionsMenu()
    {
        audioControllerScript.PlayAudioShowOptionsMenu();
    }

    public void CallPlayAudioCloseOptionsMenu()
    {
        audioControllerScript.PlayAudioCloseOptionsMenu();
    }

    public void CallPlayAudioNewRecordInUI()
    {
        audioControllerScript.PlayAudioNewRecordInUI();
    }

    public void PlayReviveBallsAnimations()
    {
        // Starts the same Revive state on both ball animators in one call, so the two play
        // together.
        ballLeftAnimator.Play("Revive");
        ballRightAnimator.Play("Revive");
    }

	public void CallPlayDeathReverseAndOcchiInGameMethod()
	{
		globalControllerScript.PlayDeathReverseAndOcchiInGame(); // Rimasto perché si deve pescare il valore dell'animazione per farlo coincidere con il momento in cui il player risorge
    }

    public void CallDestroyObstaclesIsScreenMethod()
    {
        gameControllerScript.DestroyObstaclesIsScreen();
    }

    public void CallPlayAudioReviveBoost()
    {
        audioControllerScript.PlayAudioReviveBoost();
    }
}
