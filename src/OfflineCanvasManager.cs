/*
 * Marks the offline icon as shown on the linked GlobalController, which OfflineMode reads to pick
 * its disappear animation.
 */
using UnityEngine;

public class OfflineCanvasManager : MonoBehaviour
{
    public GlobalController globalControllerScript;
    public void setIconState()
    {
        globalControllerScript.iconShown = true;
    }
}
