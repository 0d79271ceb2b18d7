/*
 * A one-way flag that reports a block as missed until Check clears it for good.
 */
using UnityEngine;

public class MissedBlock : MonoBehaviour {


    bool missedBlock = true;


    public bool IsMissed()
    {
        return missedBlock;
    }

    public void Check(){
        missedBlock =false;
    }
}
