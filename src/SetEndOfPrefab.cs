/*
 * Notifies the GameController on the object tagged MainCamera when this trigger meets a collider
 * tagged EndOfPrefab.
 */
using UnityEngine;

public class SetEndOfPrefab : MonoBehaviour
{
    private GameController controller;

    private void Start()
    {
        controller = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameController>();
    }

    private void OnTriggerEnter2D(Collider2D obstacle)
    {
        if (obstacle.CompareTag("EndOfPrefab")) {
            controller.EndOfPrefabReached();
        }
    }
}
