/*
 * Draws a faint ghost of the object tagged BallRight. The ball is found in Awake so that Start can
 * copy its position and scale. After that, every frame copies the ball's sprite and color.
 */
using UnityEngine;

public class SciaPallinaDestra : MonoBehaviour
{

    private SpriteRenderer ghostRightSprite;
    private GameObject ballRight;

    private void Awake()
    {
        ballRight = GameObject.FindGameObjectWithTag("BallRight");
    }

    // Use this for initialization
    public void Start()
    {
        ghostRightSprite = GetComponent<SpriteRenderer>();
        transform.position = ballRight.transform.position;
        transform.localScale = ballRight.transform.localScale;
    }

    private void Update()
    {
        ghostRightSprite.sprite = ballRight.GetComponent<SpriteRenderer>().sprite;
        // An alpha of 0.02 keeps the ghost nearly transparent. Position is copied only in Start,
        // so the ghost stays where the ball was.
        ghostRightSprite.color = new Color(ballRight.GetComponent<SpriteRenderer>().color.r, ballRight.GetComponent<SpriteRenderer>().color.g, ballRight.GetComponent<SpriteRenderer>().color.b, 0.02f);
    }
}
