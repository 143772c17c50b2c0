using UnityEngine;
/// <summary>
/// Gestisce la rotazione dell'ascia quando viene lanciata.
/// </summary>
public class AxeRotator : MonoBehaviour
{
    /// <summary>

    /// Indica se è una copia del prefab dell'ascia che viene lanciata.
    /// </summary>
    public bool isInstance;
    /// <summary>
    /// Definisce la velocità della rotazione.
    /// </summary>
    [SerializeField]
    private float rotationSpeed;
    /// <summary>
    /// Controlla se l'ascia è un prefab della stessa, la fa ruotare.
    /// </summary>
    private void Update() {
        // Only thrown copies spin, because the axe held on the player comes from the same prefab
        // and must stay still.
        if (this.isInstance) {
            // The negative speed spins the axe backwards around its local X axis; deltaTime makes
            // rotationSpeed degrees per second.
            this.transform.Rotate(-this.rotationSpeed * Time.deltaTime, 0, 0);
        }
	}
}
