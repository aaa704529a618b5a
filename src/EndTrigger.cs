/*
 * When a collider tagged Player enters this trigger, it takes the Player component from that
 * collider's root object and calls its end handler.
 */
using UnityEngine;

public class EndTrigger : MonoBehaviour {

    void Start()
    {

    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            EndGame(other.transform.root.GetComponent<Player>());
        }
    }

    void EndGame(Player player)
    {
        player.CallOnEnd();

    }
}
