/*
 * Makes a ball jump on its own: an object whose name contains Left calls
 * GameController.LeftJump(false) on touching OstacoloBlu, and any other object calls
 * RightJump(false) on touching OstacoloRosso.
 */
using UnityEngine;

public class AutoMode : MonoBehaviour
{
    string side;

    GameController gameControllerScript;
    private void Awake()
    {

        // Any name without Left counts as the right side.
        side = name.Contains("Left") ? "Left" : "Right";
        gameControllerScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameController>();
    }


    public void OnTriggerEnter2D(Collider2D collision)
    {
        if(side.Equals("Left") && collision.CompareTag("OstacoloBlu"))
        {
            gameControllerScript.LeftJump(false);
        }
        if (side.Equals("Right") && collision.CompareTag("OstacoloRosso"))
        {
            gameControllerScript.RightJump(false);
        }
    }

}
