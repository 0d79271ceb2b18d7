/*
 * A one-way flag that starts false and stays true once Check is called.
 */
using UnityEngine;

public class IsInScreen : MonoBehaviour
{

    bool isInScreen = false;


    public bool GetIsInScreen()
    {
        return isInScreen;
    }

    public void Check()
    {
        isInScreen = true;
    }
}
