/*
 * Each call moves two background objects through three states: only the second shown, then neither
 * shown, then only the first shown, and around again.
 */
using UnityEngine;

public class SwitchMode_TEMP_DEBUG : MonoBehaviour
{
    public GameObject[] background;
    private int i = 0;
    
    public void SwitchMode()
    {
        i++;      
        
        // Wrapping at 3 keeps the private counter in 0..2, so the default case is not reached.
        if(i == 3)
        {
            i = 0;
        }

        switch(i)
        {
            case 0:
            background[0].SetActive(true);
            background[1].SetActive(false);
            break;
            
            case 1:
            background[0].SetActive(false);
            background[1].SetActive(true);
            break;

            case 2:
            background[0].SetActive(false);
            background[1].SetActive(false);
            break;

            default:
            break;
        }
    }
}
