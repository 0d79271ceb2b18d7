/*
 * Handles one ball's trigger contacts. Entering a death-tagged obstacle runs the wrong-block
 * reaction at most once per ball until Reset, and is skipped when GlobalController is already in a
 * death state from an obstacle at a different height. Entering a point-tagged obstacle plays the
 * eat effects, and leaving it adds to the score. Both tag names are set from outside this class,
 * and the ball's side comes from the object name BallLeft or BallRight.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class BallController : MonoBehaviour
{
    public GameObject mainCamera;

    /// <summary>
    /// Read from mainCamera in Start. The Scripts fields above are separate inspector references,
    /// and the class uses both kinds.
    /// </summary>
    private GlobalController globalController;
    private GameController gameController;


    [Header("Scripts")]
    public AudioController audioControllerScript;
    public GlobalController globalControllerScript;

    [Header("ANIMATORS")]
    public Animator leftBallAnimator;
    public Animator rightBallAnimator;
    public Animator mainCameraAnimator;
    public Animator leftBallParticleAnimator;
    public Animator rightBallParticleAnimator;

    

    /// <summary>
    /// Per-ball contact counts. The reaction runs only while the count is 0, so later contacts are
    /// ignored until Reset sets them back.
    /// </summary>
    int deathLeft;
    int deathRight;

    
    public string ostacoloMorte = string.Empty;
    public string ostacoloGuadagnaPunto = string.Empty;

    /// <summary>
    /// Also matches the name of Unity's editor Reset message, so Unity calls it when the component
    /// is reset in the editor, as well as when other code calls it.
    /// </summary>
    public void Reset()
    {
        deathLeft = 0;
        deathRight = 0;
    }


    private void Start()
    {
        globalController = mainCamera.GetComponent<GlobalController>();

        gameController = mainCamera.GetComponent<GameController>();
    }


    void OnTriggerExit2D(Collider2D obstacle)
    {
        // guadagna punti
        if (obstacle.gameObject.CompareTag(ostacoloGuadagnaPunto) && mainCamera.transform.parent.position != Vector3.zero)
        {
            // Scoring happens on exit and only while the camera's parent is away from the world
            // origin. MissedBlock.Check is called when the obstacle has that component.
            gameController.incrementScore();
            if(obstacle.GetComponent<MissedBlock>()!=null)
            {
                obstacle.GetComponent<MissedBlock>().Check();
            }
        }
    }

    /// <summary>
    /// On the first call the obstacle is recorded through SetDeathPrefab and the method returns
    /// false. Later calls return true when the obstacle has the same height as the recorded one to
    /// two decimals: y values of 3.141 and 3.138 both round to 3.14. This lets the second ball
    /// react even though a death is already in progress.
    /// </summary>
    bool DoubleAnimationDueToBothDeath(GameObject obstacle)
    {
        if (globalControllerScript.GetDeathPrefab() == null)
        {
            globalControllerScript.SetDeathPrefab(obstacle);
            return false;
        }
        if (Round(globalControllerScript.GetDeathPrefab().transform.position.y, 2) == Round(obstacle.transform.position.y, 2))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rounds by scaling: Round(1.2367f, 2) computes Mathf.Round(123.67) / 100, which is 1.24.
    /// </summary>
    public static float Round(float value, int digits)
    {
        float multiplier = Mathf.Pow(10f, digits);
        return Mathf.Round(value * multiplier) / multiplier;
    }

    void OnTriggerEnter2D(Collider2D obstacle)
    {
        float startTime = 0f;
        if (obstacle.gameObject.CompareTag(ostacoloMorte))
        {
            // Runs on every death-tagged contact, so the first one is recorded whatever isDeath
            // holds.
            bool bothDeath = DoubleAnimationDueToBothDeath(obstacle.gameObject);
            if (!globalController.isDeath || bothDeath)
            {
                if (transform.name == "BallLeft" && deathLeft == 0)
                {
                    deathLeft++;
                    // The count is increased before GlobalController is asked, so a contact that
                    // SetPauseIfNotGodmode turns down still uses up this ball's reaction.
                    if (globalControllerScript.SetPauseIfNotGodmode("WrongBlock"))
                    {
                        // If layer 1 is mid-jump it is switched to IdleJump, and the layer-0
                        // collision clip then starts at normalized time 0.25, a quarter of the way
                        // in, instead of 0.
                        if (leftBallAnimator.GetCurrentAnimatorStateInfo(1).IsName("LeftBallJump"))
                        {
                            leftBallAnimator.Play("IdleJump", 1);
                            startTime = 0.25f;
                        }
                        leftBallAnimator.Play("CollisionWrongBlock", 0, startTime);
                        audioControllerScript.PlayAudioWrongBlockBallLeft();
                        Handheld.Vibrate();
                        mainCameraAnimator.Play("Death");
                    }
                }
                else if (transform.name == "BallRight" && deathRight == 0)
                {
                    deathRight++;
                    if (globalControllerScript.SetPauseIfNotGodmode("WrongBlock"))
                    {
                        if (rightBallAnimator.GetCurrentAnimatorStateInfo(1).IsName("RightBallJump"))
                        {
                            rightBallAnimator.Play("IdleJump", 1);
                            startTime = 0.25f;
                        }
                        rightBallAnimator.Play("CollisionWrongBlock", 0, startTime);
                        audioControllerScript.PlayAudioWrongBlockBallRight();
                        Handheld.Vibrate();
                        mainCameraAnimator.Play("Death");
                    }
                }
            }
        }
        else if (obstacle.gameObject.CompareTag(ostacoloGuadagnaPunto))
        {
            if (transform.name == "BallLeft")
            {
                audioControllerScript.PlayAudioPointBallLeft();
                // The eat animations restart from time 0, so points scored back to back replay
                // them from the start.
                leftBallAnimator.Play("Eat", 0, 0f);
                leftBallParticleAnimator.Play("EatBlockParticle", 0, 0f);
            }
            else if (transform.name == "BallRight")
            {
                audioControllerScript.PlayAudioPointBallRight();
                rightBallAnimator.Play("Eat", 0, 0f);
                rightBallParticleAnimator.Play("EatBlockParticle", 0, 0f);
            }
        }
    }

    /// <summary>
    /// Passes this object's name to GameController.setAnimationQueue.
    /// </summary>
    public void animationQueue()
    {
        gameController.setAnimationQueue(name);
    }

    public void IncrementRightJumpCounterMethod()
    {
        globalController.incrementRightJumpCounter();
    }

    public void IncrementLeftJumpCounterMethod()
    {
        globalController.incrementLeftJumpCounter();
    }

    /// <summary>
    /// Thin forwarders, so calls made on this object reach GlobalController and AudioController.
    /// </summary>
    public void CallDeathMethod()
    {
        globalControllerScript.Death();
    }

    public void CallStopMethod()
    {
        globalControllerScript.Stop();
    }

    public void CallPlayAudioJumpBallLeft()
    {
        audioControllerScript.PlayAudioJumpBallLeft();
    }
    public void CallPlayAudioJumpBallRight()
    {
        audioControllerScript.PlayAudioJumpBallRight();
    }
    public void CallPlayAudioLandingBallLeft()
    {
        audioControllerScript.PlayAudioLandingBallLeft();
    }
    public void CallPlayAudioLandingBallRight()
    {
        audioControllerScript.PlayAudioLandingBallRight();
    }
    public void CallPlayAudioEyesBlinkBallLeft()
    {
        audioControllerScript.PlayAudioEyesBlinkBallLeft();
    }
    public void CallPlayAudioEyesBlinkBallRight()
    {
        audioControllerScript.PlayAudioEyesBlinkBallRight();
    }
    public void CallPlayAudioBallDestructionBallLeft()
    {
        audioControllerScript.PlayAudioBallDestructionBallLeft();
    }
    public void CallPlayAudioBallDestructionBallRight()
    {
        audioControllerScript.PlayAudioBallDestructionBallRight();
    }
    public void CallPlayAudioBallShakingLeft()
    {
        audioControllerScript.PlayAudioBallShakingLeft();
    }
    public void CallPlayAudioBallShakingRight()
    {
        audioControllerScript.PlayAudioBallShakingRight();
    }
    public void CallPlayAudioRevive()
    {
        audioControllerScript.PlayAudioRevive();
    }
    public void CallPlayAudioReviveCollision()
    {
        audioControllerScript.PlayAudioReviveCollision();
    }

}
