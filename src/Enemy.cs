using UnityEngine;

/// <summary>
/// The enemy chases only while the player stays inside its trigger collider. It never moves
/// otherwise.
/// </summary>
public class Enemy : MonoBehaviour
{
    public Transform playerT;
    public float velocitaRotazione = 2;
    public float velocitaMovimento = 1.5f;
    public float fattore = 6;

    /// <summary>
    /// The Y component is zeroed so the enemy turns only around the vertical axis. At 60 fps with
    /// fattore 6, each frame closes about a tenth of the remaining angle.
    /// </summary>
    void Rivolgiti()
    {
        // otteniamo il vettore dalla posizione del nemico verso la posizione del player
        Vector3 targetDirection = (playerT.position - this.transform.position).normalized;
        // creo la rotazione del nemico per farla adeguare al movimento verso il player
        Quaternion lookRotation = Quaternion.LookRotation(new Vector3(targetDirection.x, 0, targetDirection.z));
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, lookRotation, Time.deltaTime * fattore);
    }

    // il nemico gira in direzione del player
    private void OnTriggerStay(Collider c) {
        if(c.gameObject.tag == "Player") {
            Rivolgiti();
        // MoveTowards never overshoots the player and does follow height differences.
        this.transform.position = Vector3.MoveTowards(this.transform.position, playerT.position, velocitaMovimento * Time.deltaTime);
        }
    }

    // handler della distruzione nemici
    public void Die() {
        // Destroying the whole object also removes its DeathHandler and trigger.
        Destroy(this.gameObject);
    }
}
