using UnityEngine;

/// <summary>
/// Gestisce il comportamento degli oggetti pickup.
/// </summary>
[RequireComponent (typeof(Collider))]
public class Pickup : MonoBehaviour
{
    /// <summary>
    /// Enum che definisce i tipi di pickup che questa classe prevede.
    /// </summary>
    private enum TypePickup {Weapon, Shield, Helmet};
    [SerializeField]
    /// <summary>
    /// Istanza del tipo di pickup associato a questo GameObject.
    /// </summary>
    private TypePickup tipoPickup;
    
    /// <summary>
    /// Enum che definisce la direzione nella quale si ruoterà l'oggetto.
    /// </summary>
    private enum Direction {X,Y,Z};

    [Header("Floating stats")]
    /// <summary>
    /// Ampiezza dell'onda.
    /// </summary>
	[SerializeField]
	private float amplitude = 0.5f;
    /// <summary>
    /// Frequenza dell'onda.
    /// </summary>
	[SerializeField]
	private float frequency = 1f;

    [Header("Rotation stats")]
	[SerializeField]
    /// <summary>
    /// Asse attorno al quale l'oggetto ruota.
    /// </summary>
    private Direction rotationDirection = Direction.Y;
	[SerializeField]
    /// <summary>
    /// Velocità di rotazione dell'oggetto.
    /// </summary>
	private float rotatingSpeed;
    /// <summary>
    /// Posizione iniziale dell'oggetto.
    /// </summary>
	private Vector3 posOffset;
    /// <summary>
    /// Posizione temporanea dell'oggetto.
    /// </summary>
	private Vector3 tempPos;

    [Header("PowerUp properties")]
    [SerializeField]
    /// <summary>
    /// Indice del reload acquisito dal player.
    /// </summary>
    private float newReloadSpeed = 999f;
	/// <summary>
	/// Metodo invocato all'avvio dello script.
	/// Inizializza la posizione dell'oggetto.
	/// </summary>
	void Start () {
		// The start position becomes the centre of the bob. Any later move of the object is
		// overwritten every frame.
		this.posOffset = this.transform.position;
	}

	/// <summary>
	/// Aggiorna la posizione dell'oggetto ad ogni frame.
	/// </summary>
	void Update () {
		// storing temp position so that this variable can be accessed throughout the script
		this.tempPos = this.posOffset;
		// With frequency 1 the period is 2 seconds, and with amplitude 0.5 the object moves
		// between -0.5 and +0.5 around its start height.
		this.tempPos.y += Mathf.Sin (Time.fixedTime * Mathf.PI * this.frequency) * this.amplitude;
 
		// move
		this.transform.position = this.tempPos;

        // ruoto l'elemento inerentemente alla direzione indicata
        switch(this.rotationDirection) {
            case Direction.X:
                this.transform.Rotate(Vector3.right * this.rotatingSpeed * Time.deltaTime);
                break;
            case Direction.Y:
                this.transform.Rotate(Vector3.up * this.rotatingSpeed * Time.deltaTime);
                break;
            case Direction.Z:
                this.transform.Rotate(Vector3.forward * this.rotatingSpeed * Time.deltaTime);
                break;
            default:
                break;
        }
	}

    /// <summary>
    /// Metodo invocato quando il Collider dell'oggetto entra in collisione con un altro Collider.
    /// </summary>
    /// <param name="collision"></param>
	private void OnCollisionEnter(Collision collision) {
        //Qui in userebbe daterminare alcuni esiti in base ai gameobject che collide
        if(collision.gameObject.CompareTag("Player")) {
			// Each type unlocks a different power-up in GameManager, and Teleport checks them
			// level by level.
			switch (this.tipoPickup)
			{
				case TypePickup.Weapon:
					// The Weapon pickup is what level 1's teleporter requires through
					// CheckPlayerAxe.
					GameManager.instance.CanAbleWeapon(true);
					break;
				case TypePickup.Shield:
					// manda avanti il boolean scudo e abilita una potenza alla ascia
					// il power up dura per 2 secondi
					GameManager.instance.CanAbleShield(true, 2f);
					// Shield passes a fixed duration of 2 seconds rather than an inspector value.
					break;
				case TypePickup.Helmet:
					// manda avanti il boolean elmolo e abilita una potenza alla ascia
					GameManager.instance.CanAbleHelmet(true, this.newReloadSpeed);
					break;
				default:
					Debug.LogError("Tipo pickup non definito");
					break;
			}
			// The pickup is destroyed after any type, so it can be collected only once.
			Destroy(gameObject);
		}
    }
}
