/*
 * Flags the IsInScreen component on the parent of whatever enters this trigger.
 */
using UnityEngine;

public class SetIsInScreen : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D other)
    {
        other.transform.parent.gameObject.GetComponent<IsInScreen>().Check();
    }
}
