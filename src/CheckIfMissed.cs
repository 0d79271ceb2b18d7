/*
 * Starts the missed-block death when a MissedBlock whose IsMissed is true enters this trigger,
 * unless a different kind of death is already running.
 */
using UnityEngine;

public class CheckIfMissed : MonoBehaviour
{
    [Header("Scripts")]
    public GlobalController globalControllerScript;
    public AudioController audioControllerScript;

    [Header("Animators")]
    public Animator ballLeftAnimator;
    public Animator ballRightAnimator;


    private void OnTriggerEnter2D(Collider2D obstacle)
    {

        if (obstacle.GetComponent<MissedBlock>() != null && obstacle.GetComponent<MissedBlock>().IsMissed())
        {

            if (!globalControllerScript.isDeath || globalControllerScript.typeOfDeath == "MissedBlock")
            {
                // Disabling the collider stops the same block from triggering again. The bool
                // passed on is true for a block left of x = 0.
                obstacle.enabled = false;
                globalControllerScript.DeathMissedBlock(obstacle.gameObject, obstacle.GetComponent<MissedBlock>().transform.position.x < 0);
                audioControllerScript.PlayMissedBlock();
            }
        }
    }
}
