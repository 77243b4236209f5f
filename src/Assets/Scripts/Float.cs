/*
 * Applies buoyancy and water drag to this object's rigidbody each physics step, using an HDRP
 * water surface projection to compare the object's height with the water at its position. Below
 * the surface it pushes up in proportion to depth, damps motion and plays the fade-in animation.
 * On the first step back above, it plays the fade-out and starts the PlayerController's shake
 * animation and sound. PlayerController reads isFloating to choose between swimming and walking.
 */
using UnityEngine;
using UnityEngine.Rendering.HighDefinition;

public class Float : MonoBehaviour
{
    public Rigidbody rb;
    public float depthBefSub;
    public float displacementAmt;
    public int floaters;
    public float waterDrag;
    public float waterAngularDrag;

    public WaterSurface water;
    /// <summary>
    /// The search parameters and result are reused on every step for the projection query.
    /// </summary>
    WaterSearchParameters Search = new WaterSearchParameters();
    WaterSearchResult SearchResult = new WaterSearchResult();

    public Animator waterAnim;
    public AnimationClip waterFadeIn;
    public AnimationClip waterFadeOut;

    public bool isFloating;
    PlayerController player;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        player = GetComponent<PlayerController>();
        isFloating = false;
    }
    private void FixedUpdate()
    {
        rb.AddForceAtPosition(Physics.gravity / floaters, transform.position, ForceMode.Acceleration);
        Search.startPositionWS = transform.position;

        water.ProjectPointOnWaterSurface(Search, out SearchResult);

        if (transform.position.y < SearchResult.projectedPositionWS.y)
        {
            isFloating = true;
            // Submersion depth divided by depthBefSub, clamped to 0..1, then scaled by
            // displacementAmt; e.g. 0.5 units under with depthBefSub 1 and displacementAmt 3 gives
            // 1.5, an upward acceleration of 1.5 times gravity.
            float displacementMult = Mathf.Clamp01((SearchResult.projectedPositionWS.y - transform.position.y) / depthBefSub) * displacementAmt;
            rb.AddForceAtPosition(new Vector3(0f, 1f, 0f) * Mathf.Abs(Physics.gravity.y) * displacementMult, transform.position, ForceMode.Acceleration);

            // Velocity changes opposite to current motion, scaled by submersion and the step
            // length, so damping grows the deeper the body sits.
            rb.AddForce(displacementMult * -rb.velocity * waterDrag * Time.fixedDeltaTime, ForceMode.VelocityChange);
            rb.AddTorque(displacementMult * -rb.angularVelocity * waterAngularDrag * Time.fixedDeltaTime, ForceMode.VelocityChange);

            // Runs on every submerged step, not only on entry.
            waterFadeIn.wrapMode = WrapMode.Once;
            waterAnim.Play(waterFadeIn.name);

        }
        else if (isFloating)
        {
            // Reached only on the step the body leaves the water, because isFloating is cleared
            // here.
            isFloating = false;
            waterFadeOut.wrapMode = WrapMode.Once;
            waterAnim.Play(waterFadeOut.name);
            player.canLook = false;
            GetComponent<PlayerController>().PA.SetBool("isShake", true);
            // PlayOneShot leaves the source's assigned clip unchanged, so this check compares
            // against whatever clip was set elsewhere.
            if (GetComponent<PlayerController>().shakeSource.clip != GetComponent<PlayerController>().shakeSFX)
            {
                    GetComponent<PlayerController>().shakeSource.PlayOneShot(GetComponent<PlayerController>().shakeSFX);
                    GetComponent<PlayerController>().shakeSource.volume = 1f;
                    GetComponent<PlayerController>().shakeSource.loop = false;
            }
        }
    }
}
