using UnityEngine;

/// <summary>
/// Gestisce il lancio dell'ascia.
/// </summary>
public class AxeThrow : MonoBehaviour
    {
        [Header("References")]
        /// <summary>
        /// Riferimento al prefab dell'ascia.
        /// </summary>
        public GameObject axePrefab;
        /// <summary>
        /// Riferimento alla copia sul player dell'ascia.
        /// </summary>
        [SerializeField]
        private GameObject axe1Instance;
        /// <summary>
        /// Variabile che determina la posizione di spawn dell'ascia.
        /// </summary>
        public Transform spawnPoint;
        /// <summary>
        /// Variabile che determina se il playerha l'ascia.
        /// </summary>
        public bool playerHasAxe;

        [Header("Stats")]
        /// <summary>
        /// Variabile che determina in timer del ricaricamento dell'ascia.
        /// </summary>
        public float timerReload;
        /// <summary>
        /// Variabile che determina la velocità di lancio dell'ascia.
        /// </summary>
        public float speed;
        /// <summary>
        /// Variabile che indica se l'uso del lancio dell'ascia è stato iniziato.
        /// </summary>
        public bool launched;
        /// <summary>
        /// Variabile che determina la velocità di ricaricamento.
        /// </summary>
        public float reloadTime = 3f;
        /// <summary>
        /// Variabile che viene inizializzata e permette di ricaricare l'ascia.
        /// </summary>
        void Start()
        {
            // Starting the timer at reloadTime makes CanShoot true at once, so the first throw
            // needs no wait.
            this.timerReload = reloadTime;
        }

        /// <summary>
        /// Controlla se il player può lanciare l'ascia e poi lo fa.
        /// </summary>
        private void FixedUpdate() {
        // se l'ascia è pronta allora viene effettuato il lancio
        if(launched && CanShoot() && playerHasAxe) {
            // A throw needs all three: a release signalled by Reticolo, a finished reload and the
            // axe unlocked. Otherwise launched stays set until they all hold.
            ThrowAxe();
            // Resetting to zero restarts the reload. With reloadTime 3 the next throw is allowed
            // after 3 seconds of physics steps.
            this.timerReload = 0;
        } else {
            // The timer has no upper limit and keeps growing past reloadTime while idle. Inside
            // FixedUpdate, deltaTime is the fixed step.
            this.timerReload += Time.deltaTime;
        }
        // viene mostrata l'ascia
        if(CanShoot()) {
            // The held axe reappears once the reload is complete; ThrowAxe hides it.
            this.axe1Instance.SetActive(true);
        }
    }
    /// <summary>
    /// Controlla se l'ascia è carica e pronta per il lancio.
    /// </summary>
    /// <returns></returns>
    public bool CanShoot()
    {
        // For example, with reloadTime 3, this turns true once timerReload reaches 3.0.
        return this.timerReload >= reloadTime;
    }
    /// <summary>
    /// Variabile che determina il tempo dopo il quale l'ascia si distrugge.
    /// </summary>
    [SerializeField]
    private float timeToDestroy = 2f;
    /// <summary>
    /// Lancia l'ascia nella direzione della camera.
    /// </summary>
    public void ThrowAxe()
    {
        this.axe1Instance.SetActive(false);
        // clono il l'ascia in corrispondenza dello spawnpoint definito e con la sua rotazione
        
        GameObject follower = Instantiate(this.axePrefab, this.spawnPoint.position, this.spawnPoint.rotation);
        // The prefab must carry AxeRotator and Rigidbody, or these GetComponent calls return null
        // and the throw fails.
        follower.GetComponent<AxeRotator>().isInstance = true;
        // setto la rotazione nella sua direzione
        follower.transform.rotation = Quaternion.LookRotation(-this.spawnPoint.forward);
        // definisco la direzione e la forza da applicargli
        follower.GetComponent<Rigidbody>().AddForce(this.spawnPoint.forward * speed, ForceMode.Impulse);
        // lo distruggo dopo timeToDestroy secondi
        Destroy(follower, this.timeToDestroy);
        // Clearing the request means one mouse release gives at most one throw.
        launched = false;
    }
}
