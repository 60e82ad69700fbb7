/*
 * Moves an enemy once it has come down to activationHeight; before that it does nothing itself. On
 * activation, hunters aim at the Player-tagged object and non-scrollable enemies zero their
 * ScrollMover speed. Speed then ramps linearly from zero to movementSpeedMax. Hunters re-aim every
 * hunterUpdateTime seconds while at or above the player and fall straight down at hunterExitSpeed
 * once below it. Other enemies travel along movementDirection with two sine sums added, one along
 * the path and one across it, applied as per-frame differences.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    /// <summary>
    /// Set once on reaching activationHeight and never cleared, so activation runs only once.
    /// </summary>
    bool isActivated = false;
    public bool XisFlipped;
    public bool YisFlipped;
    public bool isScrollable;
    public bool isHunter;
    /// <summary>
    /// Counts down in seconds; a hunter re-aims when it reaches zero or less.
    /// </summary>
    private float hunterTimer;
    public float hunterUpdateTime;
    public float hunterExitSpeed;

    public float activationHeight;
    private float timeSinceActivation;

    public Vector3 movementDirection;
    /// <summary>
    /// The clockwise perpendicular (y, -x) of movementDirection, e.g. (0,-1) gives (-1,0); the
    /// sideways sine sum moves along it.
    /// </summary>
    private Vector3 orthogonalMovementDirection;

    public float movementSpeedMax;
    /// <summary>
    /// Each smoothing time is the seconds a value takes to ramp from 0 to its maximum, via min(t /
    /// smoothing, 1).
    /// </summary>
    public float movementSmoothingTime = 0.1f;

    public float transBaseMagnitudeMax;
    public float transBaseFrequencyMax;
    public float transBasePhaseMax;
    public float transBaseMagnitudeSmoothingTime = 0.1f;
    public float transBaseFrequencySmoothingTime = 0.1f;
    public float transBasePhaseSmoothingTime = 0.1f;

    public float transModMagnitudeMax;
    public float transModFrequencyMax;
    public float transModPhaseMax;
    public float transModMagnitudeSmoothingTime = 0.1f;
    public float transModFrequencySmoothingTime = 0.1f;
    public float transModPhaseSmoothingTime = 0.1f;

    public float longBaseMagnitudeMax;
    public float longBaseFrequencyMax;
    public float longBasePhaseMax;
    public float longBaseMagnitudeSmoothingTime = 0.1f;
    public float longBaseFrequencySmoothingTime = 0.1f;
    public float longBasePhaseSmoothingTime = 0.1f;

    public float longModMagnitudeMax;
    public float longModFrequencyMax;
    public float longModPhaseMax;
    public float longModMagnitudeSmoothingTime = 0.1f;
    public float longModFrequencySmoothingTime = 0.1f;
    public float longModPhaseSmoothingTime = 0.1f;

    /// <summary>
    /// Last frame's sine sums, so each frame translates only their change. At time 0 every
    /// magnitude multiplier is 0, which matches these starting zeros.
    /// </summary>
    private float transPreviousValue = 0;
    private float longPreviousValue = 0;

    // Start is called before the first frame update
    void Start()
    {
        // Normalizing makes movementSpeedMax units per second whatever vector length is set in the
        // inspector, and the perpendicular below is built from this unit vector.
        movementDirection.Normalize();
        orthogonalMovementDirection = new Vector3(movementDirection.y, -movementDirection.x);
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.y <= activationHeight && !isActivated)
        {
            isActivated = true;
            timeSinceActivation = 0;
            if (isHunter)
            {
				// Aims straight at the player's position at the moment of activation.
				movementDirection = (GameObject.FindGameObjectWithTag("Player").transform.position - transform.position).normalized;   
				hunterTimer = hunterUpdateTime;
			}
            if (!isScrollable)
            {
                // Expects a ScrollMover on the same object.
                gameObject.GetComponent<ScrollMover>().scrollSpeed = 0;
            }
        }

        if (isActivated)
        {

            // Taken before the time is advanced, so the first active frame has zero speed.
            // Example: smoothing 0.1 and t = 0.05 gives 0.5, half speed.
            float movementTimeMul = Mathf.Min(timeSinceActivation / movementSmoothingTime, 1);
            timeSinceActivation += Time.deltaTime;

            float movementSpeed = movementTimeMul * movementSpeedMax;

            if (isHunter) {
				// Hunting continues only while the enemy is at or above the player's height.
				if (transform.position.y >= GameObject.FindGameObjectWithTag("Player").transform.position.y) {
					if(hunterTimer <= 0) {
						movementDirection = (GameObject.FindGameObjectWithTag("Player").transform.position - transform.position).normalized;
						hunterTimer = hunterUpdateTime;
					}
					// Translate with a plain vector moves in the object's local axes.
					transform.Translate(movementSpeed * Time.deltaTime * movementDirection);			
					hunterTimer -= Time.deltaTime;
				}
				else {
					// Overwrites the aimed direction, so any later hunting resumes from straight
					// down until the timer next expires.
					movementDirection = new Vector3(0, -1, 0);
					transform.Translate(hunterExitSpeed * Time.deltaTime * movementDirection);	
				}
			}
            else
            {
				
                //Time
				float transBaseMagnitudeTimeMul = Mathf.Min(timeSinceActivation / transBaseMagnitudeSmoothingTime, 1);
                // Each of the twelve oscillation parameters ramps on its own from 0 to its maximum
                // over its own smoothing time, the same way speed does.
                float transBaseFrequencyTimeMul = Mathf.Min(timeSinceActivation / transBaseFrequencySmoothingTime, 1);
                float transBasePhaseTimeMul = Mathf.Min(timeSinceActivation / transBasePhaseSmoothingTime, 1);

                float transModMagnitudeTimeMul = Mathf.Min(timeSinceActivation / transModMagnitudeSmoothingTime, 1);
                float transModFrequencyTimeMul = Mathf.Min(timeSinceActivation / transModFrequencySmoothingTime, 1);
                float transModPhaseTimeMul = Mathf.Min(timeSinceActivation / transModPhaseSmoothingTime, 1);

                float longBaseMagnitudeTimeMul = Mathf.Min(timeSinceActivation / longBaseMagnitudeSmoothingTime, 1);
                float longBaseFrequencyTimeMul = Mathf.Min(timeSinceActivation / longBaseFrequencySmoothingTime, 1);
                float longBasePhaseTimeMul = Mathf.Min(timeSinceActivation / longBasePhaseSmoothingTime, 1);

                float longModMagnitudeTimeMul = Mathf.Min(timeSinceActivation / longModMagnitudeSmoothingTime, 1);
                float longModFrequencyTimeMul = Mathf.Min(timeSinceActivation / longModFrequencySmoothingTime, 1);
                float longModPhaseTimeMul = Mathf.Min(timeSinceActivation / longModPhaseSmoothingTime, 1);


                //Value
                float transBaseMagnitude = transBaseMagnitudeTimeMul * transBaseMagnitudeMax;
                float transBaseFrequency = transBaseFrequencyTimeMul * transBaseFrequencyMax;
                float transBasePhase = transBasePhaseTimeMul * transBasePhaseMax;

                float transModMagnitude = transModMagnitudeTimeMul * transModMagnitudeMax;
                float transModFrequency = transModFrequencyTimeMul * transModFrequencyMax;
                float transModPhase = transModPhaseTimeMul * transModPhaseMax;


                float longBaseMagnitude = longBaseMagnitudeTimeMul * longBaseMagnitudeMax;
                float longBaseFrequency = longBaseFrequencyTimeMul * longBaseFrequencyMax;
                float longBasePhase = longBasePhaseTimeMul * longBasePhaseMax;

                float longModMagnitude = longModMagnitudeTimeMul * longModMagnitudeMax;
                float longModFrequency = longModFrequencyTimeMul * longModFrequencyMax;
                float longModPhase = longModPhaseTimeMul * longModPhaseMax;


                //Convert to radians and subtract previous time value
                transBasePhase *= Mathf.Deg2Rad;
                // Phases are set in degrees, e.g. 90 becomes π/2.
                transModPhase *= Mathf.Deg2Rad;
                longBasePhase *= Mathf.Deg2Rad;
                longModPhase *= Mathf.Deg2Rad;

				
				// Each term is A·sin(2π·f·t + φ), with f in cycles per second. Example: A = 1, f =
				// 0.5, φ = 0 at t = 0.5 gives sin(π/2) = 1.
				float transValue = (transBaseMagnitude * Mathf.Sin(2*Mathf.PI*transBaseFrequency*timeSinceActivation + transBasePhase));
                transValue += (transModMagnitude * Mathf.Sin(2 * Mathf.PI * transModFrequency * timeSinceActivation + transModPhase));

                float longValue = (longBaseMagnitude * Mathf.Sin(2 * Mathf.PI * longBaseFrequency * timeSinceActivation + longBasePhase));
                longValue += (longModMagnitude * Mathf.Sin(2 * Mathf.PI * longModFrequency * timeSinceActivation + longModPhase));

                // Moving by the difference keeps the offset from the straight path equal to the
                // current sine sum instead of adding it up each frame. Example: 0.3 then 0.5 moves
                // 0.2.
                float transDelta = transValue - transPreviousValue;
                float longDelta = longValue - longPreviousValue;


				// The along-path sine change adds to the speed step on movementDirection, and the
				// sideways change goes along the perpendicular.
				Vector3 totalTranslation = (movementSpeed*Time.deltaTime + longDelta) * movementDirection + transDelta * orthogonalMovementDirection;
				// The flips apply after combining, so they mirror the forward motion as well as
				// the oscillation.
				if (XisFlipped) {
					totalTranslation.x *= -1;
				}
				if (YisFlipped) {
					totalTranslation.y *= -1;
				}
                transform.Translate(totalTranslation);

				

                // Stored after translating, so the next frame's difference starts from this
                // frame's value.
                transPreviousValue = transValue;
                longPreviousValue = longValue;
            }

        }

    }
}
