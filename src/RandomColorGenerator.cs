using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// Applica un colore casuale al background passato.
/// </summary>
public class RandomColorGenerator : MonoBehaviour
{
    /// <summary>
    /// Sprite del background al quale applicare il colore.
    /// </summary>
    [SerializeField]
    private SpriteRenderer galaxySprite;
    /// <summary>
    /// indica il tempo da aspettare per cambiare colore.
    /// </summary>
    [SerializeField]
    private float timeToChangeColor = 2f;
    /// <summary>
    /// il fattore di colorazione definisce il mix tra i colori precedenti e nuovi.
    /// </summary>
    [SerializeField]
    private float colorChangerFactor = 0.5f;
    /// <summary>
    /// Holds the seconds since the last colour change.
    /// </summary>
    private float timer;

    
    void Update()
    {
        this.timer += Time.deltaTime;
        // dopo un certo tempo passato cambio colore
        if(timer >= this.timeToChangeColor) {
            // genere nuovo colore
            Color newColor = new Color(Random.value, Random.value, Random.value, 1f);
            // mischio i colori col timing di colorChangerFactor
            this.galaxySprite.color = Color.LerpUnclamped(this.galaxySprite.color, newColor, this.colorChangerFactor);
            // Resetting to zero rather than subtracting drops the leftover time, so changes can
            // drift slightly later than timeToChangeColor.
            timer = 0;
        }
       
    }
}
