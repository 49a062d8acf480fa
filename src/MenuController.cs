/*
 * Drives the menus and in-game overlay: the shared GameStateController state decides whether the
 * main menu or the in-game HUD is shown, and each mode change reloads the Main scene under a new
 * state. Escape input arrives through ControlManager's System actions. Slider settings are read
 * from PlayerPrefs at start, saved on each change, and pushed to AudioManager and
 * PlayerController. Update keeps the crosshair, interaction message and item prompt in step with
 * the player.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
  #region Variables
  #region Static
  public static MenuController instance;
  #endregion Static
  #region Private
  /// <summary>
  /// Created in Awake, enabled in OnEnable and disabled in OnDestroy; Unity runs Awake before
  /// OnEnable, so the object exists when it is enabled.
  /// </summary>
  private ControlManager controls;
  private ControlManager.SystemActions _systemActions;
  #endregion Private
  #region Serializable
  // End Screen
  [SerializeField] private GameObject EndScreen;
  [SerializeField] private TextMeshProUGUI endScreenCompletedOrders;
  // Main Menu
  [SerializeField] private GameObject MainMenu;
  // Game Menu
  [SerializeField] private GameObject Menu;
  [SerializeField] private GameObject HowToPlay;
  // In Game UI
  [SerializeField] private GameObject crosshair;
  [SerializeField] private GameObject ordersList;
  [SerializeField] private GameObject summoningMessage;
  [SerializeField] private GameObject itemPrompt;
  // Settings
  [SerializeField] private Slider uiSliderSound;
  [SerializeField] private Slider uiSliderMusic;
  [SerializeField] private Slider uiSliderMouseSensitivity;
  // Menu Hover Elements
  [SerializeField] private TextMeshProUGUI errorText;
  #endregion Serializable
  #region Public
  /// <summary>
  /// Set only by OnEscape; records whether the pause menu is showing.
  /// </summary>
  public bool menuOpen;
  #endregion Public
  #endregion Variables

  void Awake()
  {
    if (instance == null)
    {
      instance = this;
    }

    controls = new ControlManager();
    _systemActions = controls.System;

    // Every performed Escape action goes to OnEscape; the callback context is discarded.
    _systemActions.Escape.performed += _ => OnEscape();
  }

  void OnEnable()
  {
    controls.Enable();
  }

  void OnDestroy()
  {
    controls.Disable();
  }

  // Start is called before the first frame update
  void Start()
  {
    HowToPlay.SetActive(false);
    summoningMessage.SetActive(false);
    itemPrompt.SetActive(false);
    Menu.SetActive(false);
    EndScreen.SetActive(false);
    crosshair.SetActive(false);
    if (GameStateController.stateController.state == GameState.MENU) {
      LoadSettings();
      ordersList.SetActive(false);
      MainMenu.SetActive(true);
    } else {
      LoadSettings();
      ordersList.SetActive(true);
      MainMenu.SetActive(false);
    }
  }

  // Update is called once per frame
  void Update()
  {
    // Only in GAME or TUTORIAL state, and only while the round is running.
    if ((GameStateController.stateController.state != GameState.MENU)) {
      if (GameController.instance.IsRunning()) {
        if (PlayerController.instance.inInteraction) {
          crosshair.SetActive(false);
          summoningMessage.SetActive(true);
        } else {
          // Restoring after an interaction takes two frames: the first turns the crosshair back
          // on, the next hides the summoning message.
          if (!crosshair.activeSelf) {
            crosshair.SetActive(true);
          } else if (summoningMessage.activeSelf) {
            summoningMessage.SetActive(false);
          }
        }

        if (PlayerController.instance.holdingItem != null) {
          itemPrompt.SetActive(true);
        } else if (itemPrompt.activeSelf) {
          itemPrompt.SetActive(false);
        }
      }
    }
  }

  private void LoadSettings() {
    // Each setting falls back to 1 when nothing has been saved.
    uiSliderSound.value = PlayerPrefs.GetFloat("AudioSound", 1f);
    uiSliderMusic.value = PlayerPrefs.GetFloat("AudioMusic", 1f);
    uiSliderMouseSensitivity.value = PlayerPrefs.GetFloat("ControlsSensitivity", 1f);
    
    AudioManager.instance.SetSoundVolume(uiSliderSound.value);
    AudioManager.instance.SetMusicVolume(uiSliderMusic.value);
    PlayerController.instance.sensitivityOption = uiSliderMouseSensitivity.value;
  }

  public void OpenHowToPlay() {
    HowToPlay.SetActive(true);
  }

  public void CloseHowToPlay() {
    HowToPlay.SetActive(false);
  }

  public void PlayGame() {
    // The state is set before loading because the reloaded scene's Start methods read it to choose
    // the mode.
    GameStateController.stateController.state = GameState.GAME;
    SceneManager.LoadScene("Main");
  }

  public void PlayTutorial() {
    GameStateController.stateController.state = GameState.TUTORIAL;
    SceneManager.LoadScene("Main");
  }

  public void ShowError(string message) {
    errorText.text = message;
    errorText.gameObject.GetComponent<Animator>().SetTrigger("Show");
  }

  public void SetVolumeSound() {
    AudioManager.instance.SetSoundVolume(uiSliderSound.value);
    PlayerPrefs.SetFloat("AudioSound", uiSliderSound.value);
  }

  public void SetVolumeMusic() {
    AudioManager.instance.SetMusicVolume(uiSliderMusic.value);
    PlayerPrefs.SetFloat("AudioMusic", uiSliderMusic.value);
  }

  public void SetMouseSensitivity() {
    PlayerController.instance.sensitivityOption = uiSliderMouseSensitivity.value;
    PlayerPrefs.SetFloat("ControlsSensitivity", uiSliderMouseSensitivity.value);
  }

  public void ShowEndScreen() {
    endScreenCompletedOrders.text = "You Successfully completed " + GameController.instance.ordersCompleted + " Orders";
    EndScreen.SetActive(true);
  }

  /// <summary>
  /// Leaves the state unchanged, so retrying a tutorial reloads the tutorial.
  /// </summary>
  public void RetryGame() {
    SceneManager.LoadScene("Main");
  }

  public void ExitToMenu() {
    GameStateController.stateController.state = GameState.MENU;
    SceneManager.LoadScene("Main");
  }
  
  public void QuitGame() {
    Application.Quit();
  }

  /// <summary>
  /// Does nothing outside a running round; otherwise each press takes one step: close an open menu,
  /// else leave an interaction, else open the menu.
  /// </summary>
  private void OnEscape() {
    Debug.Log("Escape Key Pressed");
    if (GameController.instance.IsRunning()) {
      if (menuOpen) {
        menuOpen = false;
        Menu.SetActive(false);
        Cursor.lockState = CursorLockMode.Locked;
      } else {
        if (PlayerController.instance.inInteraction) {
          PlayerController.instance.cameraLocked = false;
          PlayerController.instance.movementLocked = false;
          PlayerController.instance.inInteraction = false;
        } else {
          menuOpen = true;
          Menu.SetActive(true);
          Cursor.lockState = CursorLockMode.None;
        }
      }
    }
  }
}
