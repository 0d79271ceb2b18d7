/*
 * Draws a faint ghost of the object tagged BallLeft. The ball is found in Awake so that Start can
 * copy its position and scale. After that, every frame copies the ball's sprite and color.
 */
using UnityEngine;

public class SciaPallinaSinistra : MonoBehaviour
{
    private SpriteRenderer ghostLeftSprite;
    private GameObject ballLeft;

    private void Awake()
    {
        ballLeft = GameObject.FindGameObjectWithTag("BallLeft");
    }

    // Use this for initialization
    public void Start()
    {
        ghostLeftSprite = GetComponent<SpriteRenderer>();
        transform.position = ballLeft.transform.position;
        transform.localScale = ballLeft.transform.localScale;
    }

    private void Update()
    {
        ghostLeftSprite.sprite = ballLeft.GetComponent<SpriteRenderer>().sprite;
        // An alpha of 0.02 keeps the ghost nearly transparent. Position is copied only in Start,
        // so the ghost stays where the ball was.
        ghostLeftSprite.color = new Color(ballLeft.GetComponent<SpriteRenderer>().color.r, ballLeft.GetComponent<SpriteRenderer>().color.g, ballLeft.GetComponent<SpriteRenderer>().color.b, 0.02f);
    }
}
