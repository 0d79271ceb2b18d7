/*
 * Plays BlockEat when BallRight enters an OstacoloBlu block at x > 0, or BallLeft enters an
 * OstacoloRosso block at x < 0.
 */
using UnityEngine;

public class BlockController : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D obstacle)
    {
        if ((obstacle.gameObject.CompareTag("BallRight") && transform.position.x > 0 && CompareTag("OstacoloBlu")) || (obstacle.gameObject.CompareTag("BallLeft") && transform.position.x < 0 && CompareTag("OstacoloRosso")))
        {
            gameObject.GetComponent<Animator>().Play("BlockEat");
        }
    }

}
