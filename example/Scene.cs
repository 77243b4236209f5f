// The Unity host: builds the scene as the editor would wire it, runs the player loop, plays the devices from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.HighDefinition;
using UnityEngine.UI;

public class Scene
{
    public Rigidbody duck;
    public PlayerController player;
    public Float floater;
    public HUDManager hud;
    public AudioSource[] sources;
    public List<Button> buttons = new();
    public bool quit;
    /// <summary>
    /// Only these objects get the player-loop messages from Send; components elsewhere, such as the
    /// water or the menus, get none.
    /// </summary>
    GameObject[] scripted;

    static GameObject Add(string name, Component parent = null)
    {
        var o = new GameObject(name);
        if (parent) o.transform.parent = parent.transform;
        return o;
    }
    static T Add<T>(string name, Component parent = null) where T : Component, new() => Add(name, parent).AddComponent<T>();

    /// <summary>
    /// Time, Input and Cursor are static and outlive a Scene, so the constructor resets them first;
    /// a new Scene starts at frame 0 with time running.
    /// </summary>
    public Scene()
    {
        (Time.timeScale, Time.frameCount, Input.mousePosition, Cursor.lockState, Cursor.visible) = (1, 0, default, default, true);
        // Application.Quit raises quitting, which sets quit and so ends Main's loop.
        Application.quitting += () => quit = true;
        duck = Add<Rigidbody>("Duck");
        duck.transform.position = new(0, 2, 0);
        var input = duck.gameObject.AddComponent<PlayerInput>();
        // The actions must exist before handlers are attached or scripts look them up by name;
        // only Move and Look get performed handlers here.
        foreach (var name in new[] { "Move", "Look", "Quack", "Pause" }) input.actions[name] = new();
        floater = duck.gameObject.AddComponent<Float>();
        player = duck.gameObject.AddComponent<PlayerController>();
        input.actions["Move"].performed += player.OnMove;
        input.actions["Look"].performed += player.OnLook;
        Add<Animator>("Model", duck);
        (floater.water, floater.waterAnim, floater.floaters, floater.depthBefSub, floater.displacementAmt, floater.waterDrag, floater.waterAngularDrag) = (Add<WaterSurface>("Water"), Add<Animator>("WaterOverlay"), 1, 1, 3, 10, 1);
        (floater.waterFadeIn, floater.waterFadeOut) = (new() { name = "fadeIn" }, new() { name = "fadeOut" });
        player.CameraRig = Add("CameraRig", duck);
        player.PlayerCamera = Add<Camera>("Camera", player.CameraRig.transform);
        player.bubbles = Add<ParticleSystem>("Bubbles", duck);
        (player.Sensitivity, player.speed, player.maxForce) = (1, 2, 1);
        // The field is not public, so reflection sets it; a wrong name makes GetField return null
        // and this line throw.
        typeof(PlayerController).GetField("dynamicFOVTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(player, 5f);
        (player.moveSource, player.quackSource, player.shakeSource) = (Add<AudioSource>("move", duck), Add<AudioSource>("quack", duck), Add<AudioSource>("shake", duck));
        (player.shakeSource.volume, player.shakeSource.loop) = (0.5f, true);
        (player.walkSFX, player.swimSFX, player.shakeSFX, player.quackSFX) = (new() { name = "walk" }, new() { name = "swim" }, new() { name = "shake" }, new() { name = "quack" });

        hud = Add<HUDManager>("HUD");
        // The EventSystem goes on the HUD because its raycasts search only below its own object,
        // where the menus and buttons are.
        EventSystem.current = hud.gameObject.AddComponent<EventSystem>();
        (hud.playerInput, hud.player) = (input, player);
        // Menus start hidden; button i is 100 by 20, centred at (100, 20i), so Credits is at y 20
        // and Controls at 40.
        GameObject Menu(string name, params (string name, Action onClick)[] items)
        {
            var menu = Add(name, hud);
            menu.SetActive(false);
            foreach (var (item, onClick) in items)
            {
                var button = Add<Button>(item, menu.transform);
                (button.transform.position, button.transform.sizeDelta) = (new(100, 20 * buttons.Count, 0), new(100, 20));
                button.onClick.AddListener(onClick);
                buttons.Add(button);
            }
            return menu;
        }
        // These calls fix the indices in buttons: 0 to 3 are the pause menu, 4 and 5 the two Back
        // buttons.
        hud.pauseMenu = Menu("PauseMenu", ("Resume", hud.OnResume), ("Credits", hud.OnCredits), ("Controls", hud.OnControls), ("Quit", hud.OnQuit));
        hud.creditsMenu = Menu("CreditsMenu", ("Back", hud.OnBack));
        hud.controlsMenu = Menu("ControlsMenu", ("Back", hud.OnBack));
        (hud.ResumeButton, hud.CreditsBack, hud.ControlsBack) = (buttons[0], buttons[4], buttons[5]);

        var audio = Add<AudioManager>("Audio");
        (audio.musicSource, audio.atmosSource, audio.bg, audio.atmos) = (Add<AudioSource>("music", audio), Add<AudioSource>("atmos", audio), new() { name = "bg" }, new() { name = "atmos" });
        sources = new[] { player.moveSource, player.quackSource, player.shakeSource, audio.musicSource, audio.atmosSource };
        // Send visits these in this order, so within a frame the duck's scripts run before the
        // HUD's and the audio's.
        scripted = new[] { duck.gameObject, hud.gameObject, audio.gameObject };
        Send("Awake");
        Send("Start");
    }

    void Send(string message) { foreach (var o in scripted) o.SendMessage(message); }

    // a line of devices and its frame; `wait N`: N frames with no new input
    public string Read(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The invariant culture reads a decimal point in any locale.
        float F(int i) => float.Parse(w[i], System.Globalization.CultureInfo.InvariantCulture);
        // wait N runs N frames and any other line one; later frames count as waits, so a device
        // acts in the first frame only.
        for (int f = w[0] == "wait" ? int.Parse(w[1]) : 1; f > 0; f--, w[0] = "wait")
        {
            // Advancing the frame makes WasPressedThisFrame true only for actions triggered in
            // this frame; the mouse delta and one-shots likewise last one frame.
            Time.frameCount++;
            Input.mouseDelta = default;
            foreach (var s in sources) s.oneShot = null;
            switch (w[0])
            {
                case "wait": break;
                // The right side is read first, so the delta is against the old position: from (0,
                // 0), mouse 100 20 gives delta (100, 20).
                case "mouse": (Input.mouseDelta, Input.mousePosition) = (new Vector3(F(1), F(2), 0) - Input.mousePosition, new(F(1), F(2), 0)); break;
                // Both submenus have a Back button: the first active one of that name is clicked,
                // and no match does nothing.
                case "click": buttons.FirstOrDefault(b => b.gameObject.name == w[1] && b.gameObject.activeInHierarchy)?.onClick.Invoke(); break;
                case "water": floater.water.transform.position = new(0, F(1), 0); break;
                // Other words name an action, capitalised: move 0 1 triggers Move with (0, 1),
                // quack triggers Quack with no value; an unknown word throws.
                default: hud.playerInput.actions[char.ToUpper(w[0][0]) + w[0][1..]].Trigger(w.Length > 2 ? new Vector2(F(1), F(2)) : null); break;
            }
            // A frame is 0.02 s at timeScale 1 and 0 s when paused; paused frames skip FixedUpdate
            // and the physics step, so velocity moves nothing.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                duck.transform.position += duck.velocity * Time.fixedDeltaTime; // the physics step
            }
            Send("Update");
            Send("LateUpdate");
        }
        return State();
    }

    public string ShownMenus => string.Join(",", new[] { hud.pauseMenu, hud.creditsMenu, hud.controlsMenu }.Where(m => m.activeSelf).Select(m => m.name));

    public string State()
    {
        var anim = new[] { "swim", "walk", "idle", "isShake" }.Where(player.PA.GetBool);
        // Each source shows name clip/volume, - when stopped, /loop and +clip for this frame's
        // one-shot, as in quack -/0.7+quack.
        var audio = sources.Select(s => $"{s.gameObject.name} {(s.isPlaying ? s.clip?.name : "-")}/{s.volume}{(s.loop ? "/loop" : "")}{(s.oneShot ? "+" + s.oneShot.name : "")}");
        return $"#{Time.frameCount} pos {duck.transform.position} vel {duck.velocity} floating {floater.isFloating} anim {string.Join(",", anim)} overlay {floater.waterAnim.state} {string.Join(" ", audio)}"
            + $" bubbles {player.bubbles.isPlaying} fov {player.PlayerCamera.fieldOfView:0.0} turn {duck.transform.eulerAngles.y:0.#} tilt {player.CameraRig.transform.eulerAngles.x:0.#}"
            + $" paused {hud.isPaused} time {Time.timeScale} menu {ShownMenus} selected {EventSystem.current.currentSelectedGameObject?.name} cursor {Cursor.lockState} visible {Cursor.visible}";
    }

    static void Main()
    {
        var scene = new Scene();
        Console.WriteLine(scene.State());
        // quit is checked before each read; blank lines run no frame.
        for (string line; !scene.quit && (line = Console.ReadLine()) != null;)
            if (line.Trim() != "") Console.WriteLine(scene.Read(line));
    }
}
