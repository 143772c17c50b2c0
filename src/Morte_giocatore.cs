/*
 * Calls the game manager's game over when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class Morte_giocatore : MonoBehaviour{
    // triggera il gameover
    void OnTriggerEnter(Collider c)
    {
        if(c.gameObject.CompareTag("Player")) {GameManager.instance.Gameover();}
    }
}
