using UnityEngine;

/// <summary>
/// Gestisce il movimento del player.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    [Header("Movement stats")]
    [SerializeField]
    /// <summary>
    /// Velocità lineare del player.
    /// </summary>
    private float speed = 10f;
    [SerializeField]
    /// <summary>
    /// Velocità angolare del player.
    /// </summary>
    private float angolarSpeed = 180.0f;
    /// <summary>
    /// Metodo invocato ad ogni step della fisica dal motore.
    /// </summary>
    void FixedUpdate() {
        // sposta il player e lo ruota utilizzando la classe transform
        RespondToMoveHorizontal();
    }
    /// <summary>
    /// Muove il player di movimento fisso e rotazione costante con la direzione 
    /// definita in input grazie a <see cref="Input"/>.
    /// </summary>
    private void RespondToMoveHorizontal() {
        // Movement is along the player's own forward axis. With speed 10, full input moves 10
        // units per second.
        this.transform.Translate(new Vector3(0, 0, Input.GetAxis("Vertical") * speed * Time.deltaTime),Space.Self);
        // Horizontal input turns the player around its own Y axis. With angolarSpeed 180, full
        // input makes a half turn per second.
        this.transform.Rotate(new Vector3(0, Input.GetAxis("Horizontal") * angolarSpeed * Time.deltaTime,0), Space.Self);
    }
}
