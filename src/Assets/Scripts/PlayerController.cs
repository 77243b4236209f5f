/*
 * Drives a first-person character from Input System callbacks. OnMove and OnLook store the latest
 * input, FixedUpdate turns the move vector into a clamped horizontal velocity change on the
 * rigidbody, and LateUpdate applies the look vector as body yaw and clamped camera pitch. The
 * Float component on the same object reports through isFloating whether the character is swimming
 * or walking, and that choice sets the animator flags, the looping movement sound, the bubbles and
 * a wider field of view while swimming. Float and HUDManager write canLook, and Float's isShake
 * animator flag freezes look handling. Quack presses are polled in Update.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

public class PlayerController : MonoBehaviour
{
    //variables for all components including animators, audio components, rigidbodies
    [Header("Camera")]
    public GameObject CameraRig;
    public Camera PlayerCamera;
    /// <summary>
    /// Degrees per unit of look input each frame, for both yaw and pitch.
    /// </summary>
    public float Sensitivity;
    /// <summary>
    /// Cleared by Float on leaving water and by HUDManager on pause; HUDManager sets it again on
    /// resume.
    /// </summary>
    public bool canLook;

    [Header("Field of View")]

    [SerializeField] float dynamicFOVTime;
    /// <summary>
    /// Captured from the camera in Awake and used as the target field of view whenever the
    /// character is not swimming.
    /// </summary>
    float defaultFOV;

    [Header("Movement")]
    public float speed;

    [Header("Movement")]
    public float maxForce;

    Vector2 move;
    Vector2 look;
    /// <summary>
    /// Accumulated camera pitch in degrees, kept within -90..90.
    /// </summary>
    public float lookRotation;
    public ParticleSystem bubbles;

    [Header("Music")]
    public AudioSource moveSource;
    public AudioSource quackSource;
    public AudioSource shakeSource;
    public AudioClip walkSFX;
    public AudioClip swimSFX;
    public AudioClip shakeSFX;
    public AudioClip quackSFX;

    InputAction quackAction;

    [HideInInspector] InputAction moveAction;
    public Animator PA;
    Rigidbody rb;
    Float floatcs;

    public bool quackBool { get; private set; }

    public static InputDevice LastUsedDevice { get; private set; }

    private void Awake()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        PA = GetComponentInChildren<Animator>();
        rb = GetComponent<Rigidbody>();
        floatcs = GetComponent<Float>();
        canLook = true;
        defaultFOV = PlayerCamera.fieldOfView;
        // Needs a PlayerInput on this object with a Quack action; the lookup happens only once.
        quackAction = GetComponent<PlayerInput>().actions["Quack"];
    }

    public void OnMove(InputAction.CallbackContext context)
    {
        // The value is reused on every physics step until the next callback; the canceled phase
        // reads zero, which stops movement.
        move = context.ReadValue<Vector2>();
    }

    public void OnLook(InputAction.CallbackContext context)
    {
        if (canLook)
        {
            look = context.ReadValue<Vector2>();
        }
        else if (PA.GetBool("isShake") == false)
        {
            look = new Vector2(0f, 0f);
        }
            
    }

    void Update()
    {
        quackBool = quackAction.WasPressedThisFrame();

        if (quackBool == true)
        {
            // PlayOneShot is scaled by the source volume, so the volume is set before each play.
            quackSource.volume = 0.7f;
            quackSource.PlayOneShot(quackSFX);
        }
    }

    void FixedUpdate()
    {
        Move(); // First, handle right and forward movement

        // Then, handle animation states and proper audio source + clip sets
        if (floatcs.isFloating)
        {
            if (move != new Vector2(0f, 0f))
            {
                PA.SetBool("swim", true);
                PA.SetBool("walk", false);
                PA.SetBool("idle", false);
                // Time.deltaTime here equals the fixed step; e.g. with dynamicFOVTime 2 and a 0.02
                // s step, each call closes 4% of the gap to 50 degrees.
                PlayerCamera.fieldOfView = Mathf.Lerp(PlayerCamera.fieldOfView, 50, dynamicFOVTime * Time.deltaTime);
                if (bubbles.isPlaying == false)
                {
                    bubbles.Play();
                }
                // The clip check makes this branch run once per switch, so the looping swim sound
                // isn't restarted on every step.
                if (moveSource.clip != swimSFX)
                {
                    moveSource.clip = swimSFX;
                    moveSource.volume = 0.7f;
                    moveSource.loop = true;
                    moveSource.Play();
                }
            }
            else
            {
                PA.SetBool("swim", false);
                PA.SetBool("walk", false);
                PA.SetBool("idle", true);
                PlayerCamera.fieldOfView = Mathf.Lerp(PlayerCamera.fieldOfView, defaultFOV, dynamicFOVTime * Time.deltaTime);
                bubbles.Stop();
                // Clearing the clip lets the next movement pass the clip check and start its sound
                // again.
                moveSource.clip = null;
                moveSource.Stop();
            }
            
        }
        else
        {
            // On land the field of view eases back to the default whether moving or not.
            PlayerCamera.fieldOfView = Mathf.Lerp(PlayerCamera.fieldOfView, defaultFOV, dynamicFOVTime * Time.deltaTime);
            if (move != new Vector2(0f, 0f))
            {
                PA.SetBool("swim", false);
                PA.SetBool("walk", true);
                PA.SetBool("idle", false);
                bubbles.Stop();
                if (moveSource.clip != walkSFX)
                {
                    moveSource.clip = walkSFX;
                    moveSource.volume = 0.2f;
                    moveSource.loop = true;
                    moveSource.Play();
                }
            }
            else
            {
                PA.SetBool("swim", false);
                PA.SetBool("walk", false);
                PA.SetBool("idle", true);
                bubbles.Stop();
                moveSource.clip = null;
                moveSource.Stop();
            }

        }

    }

    void LateUpdate()
    {
        // While the shake flag is set, neither yaw nor pitch is applied.
        if (PA.GetBool("isShake") == true)
        {
            return;
        }
        else
        {
            // Turns the body about its own up axis; e.g. look.x 5 with Sensitivity 0.1 gives 0.5
            // degrees this frame.
            transform.Rotate(Vector3.up * look.x * Sensitivity);

            // The sign is negated so upward input lowers the x angle and tilts the camera up; the
            // clamp stops it past straight up or down.
            lookRotation += -look.y * Sensitivity;
            lookRotation = Mathf.Clamp(lookRotation, -90, 90);

            // Only the rig's x angle is replaced, and its current world y and z are kept.
            CameraRig.transform.eulerAngles = new Vector3(lookRotation, CameraRig.transform.eulerAngles.y, CameraRig.transform.eulerAngles.z);
        }
        
    }
    private void Move()
    {
        // HUDManager sets a timeScale of 0 while paused.
        if (Time.timeScale == 0)
        {
            return;
        }
        
        Vector3 velocity = rb.velocity;

        // Input x strafes and y moves forward, in local space until TransformDirection.
        Vector3 targetVelocity = new Vector3(move.x, 0f, move.y);

        targetVelocity *= speed;

        targetVelocity = transform.TransformDirection(targetVelocity);

        //calculate force
        Vector3 velocityChange = (targetVelocity - velocity);
        //clamp so y isn't affected
        velocityChange = new Vector3(velocityChange.x, 0, velocityChange.z);

        // E.g. a 5 m/s forward target from rest with maxForce 2 gives a 2 m/s change this step, so
        // full speed takes several steps.
        velocityChange = Vector3.ClampMagnitude(velocityChange, maxForce);

        // VelocityChange ignores mass, so maxForce directly limits the speed change per step, and
        // gravity and buoyancy still control vertical motion.
        rb.AddForce(velocityChange, ForceMode.VelocityChange);

    }
}
