using UnityEngine;

/// <summary>
/// Gestisce la morte dei nemici.
/// </summary>
public class DeathHandler : MonoBehaviour
{
    /// <summary>
    /// Determina l'oggetto nemico.
    /// </summary>
    [SerializeField]
    private Enemy enemyObject;
    /// <summary>
    /// Riferimento effetto sonoro della morte.
    /// </summary>
    [SerializeField]
    private AudioClip deathSound;
    /// <summary>
    /// Only objects tagged "Arma" kill. The sound goes through GameManager before Die, because Die
    /// destroys the enemy.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        // controllo la presenza dell'ascia nella collisione
        if(collision.gameObject.tag == "Arma") {
            // la collisione riscontrata avvia il suono della morte del nemico
            GameManager.instance.PlayAudioSource(this.deathSound);
            // viene chiamata la funzione della morte
            enemyObject.Die();
        }
    }
}
