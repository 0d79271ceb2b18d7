/*
 * Plays the first clip at start, then once the unpaused timer passes 20 seconds stops it and
 * starts the second clip, a single time; Pause and UnPause act on whichever source is current and
 * freeze or resume the timer.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioChangeTrack : MonoBehaviour
{
    public AudioSource audiosource1;
    public AudioSource audiosource2;
    public AudioClip audioclip1;
    public AudioClip audioclip2;

    public float timer;
    public bool pause = false;

    private bool enteredInLoop = false;

    void Start()
    {
        enteredInLoop = false;
        pause = false;
        timer = 0f;
        audiosource1.clip = audioclip1;
        audiosource2.clip = audioclip2;
        audiosource1.Play();
    }

    void FixedUpdate()
    {
        if(!pause)
        {
            // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step, so this adds up
            // seconds of play.
            timer += Time.deltaTime;
        }

        // The timer must be strictly above 20, and enteredInLoop stops the switch from repeating
        // while the timer keeps growing.
        if(timer > 20 && !enteredInLoop)
        {   
            enteredInLoop = true;          

            audiosource1.Stop();
            audiosource2.Play();   
        }
    }

    public void Pause()
    {
        // The first source is the one playing before the switch, and the second after it.
        if(!enteredInLoop)
        {
            audiosource1.Pause();
            pause = true;
        }else if(enteredInLoop)
        {
            audiosource2.Pause();
            pause = true;
        }    
    }

    public void UnPause()
    {
        if(!enteredInLoop)
        {
            audiosource1.UnPause();
            pause = false;
        }else if(enteredInLoop)
        {
            audiosource2.UnPause();
            pause = false;
        }
    }
}
