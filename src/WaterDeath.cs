using UnityEngine;

public class WaterDeath: MonoBehaviour{
    
    /// <summary>
    /// controlla la collisione del player con l'acqua.
    /// </summary>
    /// <param name="collision">La collisione riscontrata dall'oggetto</param>
    void OnCollisionEnter(Collision collision)
    {
        // This uses a solid collision rather than a trigger, so the water collider must not be
        // marked as a trigger.
        if(collision.gameObject.CompareTag("Player")){
            GameManager.instance.Gameover();
        }
    }
  
}
