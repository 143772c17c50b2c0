using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gestore che controlli le pagine di tutorial e di aiuti.
/// Questo script va attaccato davanti ai 2 pulsanti di next e di previous.
/// </summary>
public class PageManager : MonoBehaviour
{
    /// <summary>
    /// Riferimento alla Page Window contenente i pannelli tutorial.
    /// </summary>
    [SerializeField]
    private GameObject pageWindow;

    /// <summary>
    /// Riferimenti ai pannelli delle pagine.
    /// </summary>
    [SerializeField]
    private GameObject[] pagePanels;

    /// <summary>
    /// Indice del pannello attualmente visualizzato.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// At least one panel is required here. currentIndex starts at 0, matching the panel shown.
    /// </summary>
    void Start()
    {
        // mostriamo solo il primo pannello
        this.pagePanels[0].SetActive(true);
        // nascondiamo tutti gli altri pannelli
        for(var i = 1; i < this.pagePanels.Length; i++) this.pagePanels[i].SetActive(false);
        
    }
        /// <summary>
        /// Metodo per andare al pannello successivo.
        /// </summary>
        public void NextPage() {
            // This stops on the last page. After the increment, the inner check can never fail.
            if(this.currentIndex < this.pagePanels.Length -1) {
                this.pagePanels[this.currentIndex++].SetActive(false);
                if(this.currentIndex < this.pagePanels.Length) {
                    this.pagePanels[this.currentIndex].SetActive(true);
                }
            }
            
        }
        /// <summary>
        /// Metodo per andare ai panneli del tutorial
        /// </summary>
        public void TutorialNextPage() {
            // Stepping past the last panel closes the window and gives control back to the player.
            this.pagePanels[this.currentIndex++].SetActive(false);
            if(this.currentIndex < this.pagePanels.Length) {
                    this.pagePanels[this.currentIndex].SetActive(true);
            } else {
                this.pageWindow.SetActive(false);
                GameManager.instance.CanAblePlayer(true);
            }
        }
        /// <summary>
        /// Metodo per tornare al pannello precedente.
        /// </summary>
        public void PreviousPage() {
            if (this.currentIndex > 0) {
                // On the first page nothing is hidden, and the first panel is simply re-shown.
                this.pagePanels[this.currentIndex--].SetActive(false);
            }
            if (this.currentIndex >= 0) {
                    this.pagePanels[this.currentIndex].SetActive(true);
            }
        }
}
