using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gestore della mecchanica di lancio dell'ascia.
/// </summary>
public class Reticolo : MonoBehaviour
{
    /// <summary>
    /// Variabile riferita al raggio utilizzato per simulare una sorta di crosshair come gli FPS.
    /// </summary>
    public float range = 10f;
    [Header("Attack stats")]
    /// <summary>
    /// Variabile che incrementa la forza di lancio se mantenuta premuta.
    /// </summary>
    public float throwForce;
    /// <summary>
    /// Variabile riferita all'icona per lanciare l'ascia (viene modificata con l'intensità della ricarica).
    /// </summary>
    public Image axeIcon;
    /// <summary>
    /// Visualizzazione della scia di lancio.
    /// </summary>
    [SerializeField]
    private GameObject sciaSparo;
    /// <summary>
    /// Variabile per gestire il lancio dell'ascia.
    /// </summary>
    [SerializeField]
    private AxeThrow axeThrow;
    
    void Start()
    {
        // This overrides any inspector reference, so an AxeThrow must sit on the same GameObject.
        this.axeThrow = GetComponent<AxeThrow>();
    }
    void Update()
    {
        // gestione visualizzazione scia di lancio in funzione della durata mantenimento lancio (massima lunghezza corrispondente al raggio range)
        if(Input.GetMouseButtonDown(0) || Input.GetMouseButton(0)) {
            if(this.axeThrow.CanShoot()) {
                sciaSparo.SetActive(true);
                // Growth stops once the trail length reaches range, which can overshoot by one
                // frame's step.
                if(range > this.sciaSparo.transform.localScale.z) {
                // Holding longer lengthens the trail at throwForce units per second.
                this.sciaSparo.transform.localScale += new Vector3(0,0,this.throwForce * Time.deltaTime);
                }
            }
        }

        // A release counts only when the reload icon is exactly full, with fillAmount clamped to 1
        // by the Image.
        if(Input.GetMouseButtonUp(0) && this.axeIcon.fillAmount == 1.0) {
            // scia di lancio ripristinata
            this.sciaSparo.transform.localScale = new Vector3(0.2f,1f, 0.25f);
            // spegnimento della scia di lancio
            this.sciaSparo.SetActive(false);
            // si attiva la classe di lancio dell'ascia
            this.axeThrow.launched =true;
        }
    }
    
}
