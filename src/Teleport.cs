using UnityEngine;
using UnityEngine.SceneManagement;

public class Teleport : MonoBehaviour
{
    /// <summary>
    /// Determina se si sta teletrasportando verso il mondo precedente.
    /// </summary>
    [SerializeField]
    private bool goBackMode;
    /// <summary>
    /// Indica di quanti mondi si può teletrasportare.
    /// </summary>
    private int canTeleport;
    void OnTriggerEnter(Collider c)
    {
        if(c.gameObject.CompareTag("Player")) {
            // se sta andando verso il mondo precedente in questo modo 
            // il teletrasporto all mondo precedente è sempre attivo
            if(this.goBackMode) {
                // Going back is always allowed, without checking any power-up.
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex -1);
                return;
            }
            // altrimenti viene controllato se si è raccolto almeno un power up
            switch(SceneManager.GetActiveScene().buildIndex)
            {
                // Each level index requires its own power-up. Other indices never set canTeleport.
                case 1: 
                    if(GameManager.instance.CheckPlayerAxe())
                    {
                        // canTeleport is kept on this instance, so a value set once stays for
                        // later entries.
                        this.canTeleport = 1;
                    }
                    break;
                case 2:
                    if(GameManager.instance.CheckPlayerShield())
                    {
                        this.canTeleport = 2;
                    }
                    break;
                case 3:
                    if(GameManager.instance.CheckPlayerHelmet())
                    {
                        this.canTeleport = 3;
                    }
                    break;
                default: 
                    break;
            }
            // se si può teletrasportare in avanti viene effettuato il teletrasporto altrimenti il player viene rimandato indietro
            if(this.canTeleport != 0)
            {
                // se è riuscito a raccogliere tutti i power up allora ha vinto
                if(this.canTeleport == 3)
                {
                    // Passing the level-3 check wins the game instead of loading another scene.
                    GameManager.instance.WinGame();
                    return;
                }
                // The next scene must exist at buildIndex + 1 in the build settings.
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
                return;
                
            }
            // Reached only when the level's power-up is still missing.
            GameManager.instance.DenyTeleport();
            return;
        }
    }
}
