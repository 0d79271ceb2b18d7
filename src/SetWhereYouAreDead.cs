/*
 * When a collider whose tag contains Ball enters it, clears the boost-restore flag and parks this
 * marker inactive and unparented.
 */
using UnityEngine;

public class SetWhereYouAreDead : MonoBehaviour
{

    public GameObject mainCamera;
    public GameController gameControllerScript;
    public GlobalController globalControllerScript;
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag.Contains("Ball"))
        {
            globalControllerScript.restoreSpeedFromBoost = false;
            Reset();
        }
    }

    public void Reset()
    {
        // Scaling by Vector3.forward keeps only z, so a ballsStartPosition of (2,3,5) becomes
        // (0,0,5).
        Set(Vector3.Scale(Vector3.forward, gameControllerScript.ballsStartPosition), null, false);
    }
    public void Set(Vector3 position, Transform parent, bool active)
    {
        transform.position = position;
        transform.SetParent(parent);
        gameObject.SetActive(active);
    }
}
