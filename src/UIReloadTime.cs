using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gestisce l'interfaccia che mostra il reload del axe spell.
/// </summary>
public class UIReloadTime : MonoBehaviour
{
    /// <summary>
    /// Reference alla classe axethrow su cui si basa la ricarica.
    /// </summary>
    [SerializeField]
    private AxeThrow axeThrow;
    /// <summary>
    /// Reference a un'immagine da renedrizzare in cui manterremo l'icona da far ricaricare come riempimento.
    /// </summary>
    public Image axeIconReloadTime;
    
    // Update is called once per frame
    void Update()
    {
        // Image clamps fillAmount to the range 0 to 1, so the uncapped timer shows as full once
        // reloaded.
        this.axeIconReloadTime.fillAmount = this.axeThrow.timerReload / this.axeThrow.reloadTime;
    }
}
