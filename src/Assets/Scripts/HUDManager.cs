/*
 * Toggles a pause menu from a Pause input action, stopping time with a timeScale of 0 and
 * restoring play on the next press. While paused, the cursor stays confined and is shown only on
 * frames where the mouse axes differ from the values captured at pause. Every frame it raycasts
 * the UI under the mouse and selects the first interactable Selectable, so mouse hover drives the
 * EventSystem's selection. Button handlers swap the credits and controls panels with the pause
 * panel, and player.canLook is switched so the camera stops turning while the menu is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using System.Collections.Generic;

public class HUDManager : MonoBehaviour
{
    public GameObject pauseMenu;
    public GameObject creditsMenu;
    public GameObject controlsMenu;

    public PlayerInput playerInput;
    InputAction menuAction;

    public PlayerController player;
    public bool isPaused;

    public bool menuBool { get; private set; }

    public Button ResumeButton, CreditsBack, ControlsBack;

    float mouse_xprevious, mouse_yprevious;

    void Start()
    {
        isPaused = false;
    }

    private void Awake()
    {
        // Awake runs before Start and Update, so the action is resolved before the first poll;
        // playerInput must be assigned in the inspector.
        menuAction = playerInput.actions["Pause"];
    }

    void Update()
    {
        // True only on the frame of the press, so holding the button toggles once.
        menuBool = menuAction.WasPressedThisFrame();

        if (menuBool == true)
        {
            if (isPaused == true)
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
                player.canLook = true;
                ResumeGame();
            }
            else
            {
                // canLook is cleared here rather than in PauseGame, so calling PauseGame directly
                // leaves look input enabled.
                player.canLook = false;
                PauseGame();
            }
        }

        if (isPaused == true)
        {
            // The mouse axes report per-frame movement, compared against the values sampled in
            // PauseGame, which are never refreshed here.
            if (Input.GetAxis("Mouse X") != mouse_xprevious || Input.GetAxis("Mouse Y") != mouse_yprevious)
            {
                Debug.Log("free");
                Cursor.lockState = CursorLockMode.Confined;
                Cursor.visible = true;
            }
            else
            {
                Cursor.lockState = CursorLockMode.Confined;
                Cursor.visible = false;
            }
        }

        // Runs whether paused or not, and stops at the first hit that is interactable.
        List<RaycastResult> RaycastResults = new List<RaycastResult>();
        PointerEventData CurrentEventData = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
        EventSystem.current.RaycastAll(CurrentEventData, RaycastResults);

        foreach (var result in RaycastResults)
        {
            if (result.gameObject && result.gameObject.TryGetComponent(out Selectable selectable) && selectable.interactable == true)
            {
                EventSystem.current.SetSelectedGameObject(result.gameObject);
                break;
            }
        }
    }

    public void PauseGame()
    {
        isPaused = true;
        pauseMenu.SetActive(true);
        creditsMenu.SetActive(false);
        controlsMenu.SetActive(false);
        // Gives keyboard or gamepad navigation a starting point on the menu.
        ResumeButton.Select();
        mouse_xprevious = Input.GetAxis("Mouse X");
        mouse_yprevious = Input.GetAxis("Mouse Y");
        // A timeScale of zero stops physics steps, and PlayerController.Move also returns early on
        // it.
        Time.timeScale = 0;
    }

    public void ResumeGame()
    {
        // Restores look and cursor lock itself, so the Resume button works without the toggle path
        // in Update.
        player.canLook = true;
        isPaused = false;
        pauseMenu.SetActive(false);
        creditsMenu.SetActive(false);
        controlsMenu.SetActive(false);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        Time.timeScale = 1;
    }

    public void OnCredits()
    {
        // Focus moves to the panel's Back button; OnBack reverses the swap.
        creditsMenu.SetActive(true);
        CreditsBack.Select();
        pauseMenu.SetActive(false);
    }

    public void OnControls()
    {
        controlsMenu.SetActive(true);
        ControlsBack.Select();
        pauseMenu.SetActive(false);
    }
    public void OnResume()
    {
        ResumeGame();
    }

    public void OnBack()
    {
        pauseMenu.SetActive(true);
        ResumeButton.Select();
        creditsMenu.SetActive(false);
        controlsMenu.SetActive(false);
    }

    public void OnQuit()
    {
        // Has no effect when run inside the editor.
        Application.Quit();
    }
}
