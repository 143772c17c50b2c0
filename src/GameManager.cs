/*
 * Keeps one manager alive across scene loads; after each load it finds the tagged player and UI
 * objects, looks up their child objects by name, hides the panels and sets the starting equipment
 * for that build index. Other scripts reach it through the static instance to switch movement,
 * weapon, shield and helmet on or off, show the win or defeat panel, reload scenes and check which
 * items are equipped. Every toggle uses the references that GetSceneComponents caches, so that
 * method must run before any of them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [Header("References")]
    [SerializeField] GameObject player;
    [Header("")]
    [SerializeField] GameObject axeFake;
    [SerializeField] GameObject shieldFake;
    [SerializeField] GameObject helmetFake;
    [Header("")]
    [SerializeField] GameObject axeReloadUI;
    [SerializeField] Image axeReloadIcon;
    [Header("")]
    [SerializeField] GameObject defeatPanel;
    [SerializeField] GameObject winPanel;
    [SerializeField] GameObject cantTeleportPanel;

    GameObject UI;
    Reticolo playerReticolo;
    PlayerMovement playerMovement;

    public AudioSource audioSource;

    public static GameManager instance;

    private void Awake() {
        audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable() {
        //Singleton
        if (instance != null && instance != this) {
            Destroy(gameObject);
            return;
        } else {
            instance = this;
        }

        // Keeping the manager across loads keeps its sceneLoaded handler, so every later scene is
        // set up by the same object.
        DontDestroyOnLoad(this);
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
        SetupScene(scene.buildIndex);
    }

    /// <summary>
    /// Index 1 disables movement and the weapon, index 2 shows the axe, and index 3 shows the axe
    /// and shield. Index 0 does nothing, and any other index only logs an error.
    /// </summary>
    private void SetupScene(int buildIndex) {
        switch (buildIndex) {
            case 1:
                GetSceneComponents();

                CanAblePlayer(false);
                CanAbleWeapon(false);

                playerReticolo.enabled = false;
                axeReloadUI.SetActive(false);
                player.GetComponent<AxeThrow>().enabled = false;
                break;

            case 2:
                GetSceneComponents();
                axeFake.SetActive(true);
                break;

            case 3:
                GetSceneComponents();
                axeFake.SetActive(true);
                shieldFake.SetActive(true);

                // The win panel is looked up only for scene 3.
                winPanel = UI.transform.Find("WinPanel").gameObject;
                winPanel.SetActive(false);
                break;
            case 0:
                break;
            default:
                Debug.LogError("Indice di scena non corretta");
                break;
        }
    }

    private void GetSceneComponents() {
        //Riferimenti player
        player = GameObject.FindGameObjectWithTag("Player");

        // If no Player is found, only an error is logged and the references from the previous
        // scene stay cached.
        if (player != null) {
            playerReticolo = player.GetComponent<Reticolo>();
            playerMovement = player.GetComponent<PlayerMovement>();

            //Riferimento UI
            UI = GameObject.FindGameObjectWithTag("UI");

            GetFakeEquipment();
            GetAxeUI();

            // Both panels start hidden; DenyTeleport and Gameover show them later.
            cantTeleportPanel = UI.transform.Find("CantTeleportPanel").gameObject;
            cantTeleportPanel.SetActive(false);

            defeatPanel = UI.transform.Find("DeadPanel").gameObject;
            defeatPanel.SetActive(false);
        } else {
            Debug.LogError("Player non trovato!");
        }

    }

    /// <summary>
    /// Relies on UI having been found first in GetSceneComponents.
    /// </summary>
    private void GetAxeUI() {
        axeReloadUI = UI.transform.Find("Ascia_Reload").gameObject;
        axeReloadIcon = axeReloadUI.transform.Find("AxeIcon").GetComponent<Image>();
    }

    private void GetFakeEquipment() {
        axeFake = player.transform.Find("AsciaPosition").gameObject;
        shieldFake = player.transform.Find("Scudo").gameObject;
        helmetFake = player.transform.Find("Elmo").gameObject;
    }

    public void CanAblePlayer(bool isActive) {
        playerMovement.enabled = isActive;
    }

    public void CanAbleWeapon(bool isActive) {
        playerReticolo.enabled = isActive;
        player.GetComponent<UIReloadTime>().enabled = isActive;
        player.GetComponent<AxeThrow>().enabled = isActive;

        if (axeReloadUI != null) {
            axeReloadUI.SetActive(isActive);
        }

        // The reload icon is handed to Reticolo and UIReloadTime on every call, so both show the
        // icon from the current scene's UI.
        playerReticolo.axeIcon = axeReloadIcon;
        player.GetComponent<UIReloadTime>().axeIconReloadTime = axeReloadIcon;

        axeFake.SetActive(isActive);
    }

    public void CanAbleShield(bool isActive, float newReloadSpeed = 999f) {
        shieldFake.SetActive(isActive);
        // 999 marks "keep the current reload time": CanAbleShield(true, 0.5f) sets reloadTime to
        // 0.5, while CanAbleShield(true) leaves it as it is.
        if (newReloadSpeed != 999f) {
            player.GetComponent<AxeThrow>().reloadTime = newReloadSpeed;
        }
    }

    public void CanAbleHelmet(bool isActive, float newReloadSpeed = 999f) {
        helmetFake.SetActive(isActive);
        if (newReloadSpeed != 999f) {
            player.GetComponent<AxeThrow>().reloadTime = newReloadSpeed;
        }
    }

    public void Play() {
        SceneManager.LoadScene(1);
    }

    public void WinGame() {
        // Movement and weapon are switched off before the panel is shown, so the player can no
        // longer act behind it.
        CanAblePlayer(false);
        CanAbleWeapon(false);
        winPanel.SetActive(true);
    }

    public void Gameover() {
        CanAblePlayer(false);
        CanAbleWeapon(false);
        defeatPanel.SetActive(true);
    }

    public void TryAgain() {
        // Reloading the active scene fires OnSceneLoaded again, which rebuilds that scene's setup.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void MenuPrincipale() {
        SceneManager.LoadScene(0);
    }

    public bool CheckPlayerAxe() {
        // activeInHierarchy is also false when a parent such as the player is inactive.
        return axeFake.activeInHierarchy;
    }

    public bool CheckPlayerShield() {
        return shieldFake.activeInHierarchy;
    }

    public bool CheckPlayerHelmet() {
        return helmetFake.activeInHierarchy;
    }

    public void DenyTeleport() {
        cantTeleportPanel.SetActive(true);
    }

    public void PlayAudioSource(AudioClip clip) {
        // A clip requested while another is playing is dropped, not queued.
        if(!audioSource.isPlaying)
            audioSource.PlayOneShot(clip);
    }
}
