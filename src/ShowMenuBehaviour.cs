/*
 * Toggles the options menu between the show and hide animations, tracking whether it is open.
 */
using UnityEngine;

public class ShowMenuBehaviour : MonoBehaviour
{

    bool isOpened;
    public Animator canvasesAnimator;

    void Start()
    {
        isOpened = false;
    }

    public void StateSetter()
    {
        if (isOpened)
        {
            canvasesAnimator.Play("HideOptionsMenu");
            isOpened = false;
        }
        else if (!isOpened)
        {
            canvasesAnimator.Play("ShowOptionsMenu");
            isOpened = true;
        }
    }

    /// <summary>
    /// Clears the flag without animating, so the next StateSetter call plays ShowOptionsMenu.
    /// </summary>
    public void StateSetterReset()
    {
        isOpened = false;
    }
}
