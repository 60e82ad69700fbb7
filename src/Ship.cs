/*
 * Moves a player ship from HorizontalP1/VerticalP1 input and keeps it inside a rectangle. It
 * spends stocked projectiles, rockets, dashes and shields on button presses, and those presses are
 * ignored while ActivatorButton is held. Each frame, Update handles movement first, then firing,
 * dash timing and shield timing, and finally writes fill ratios to a SliderDisplay on the same
 * object. OnTriggerEnter2D lets active shields absorb hits from Enemy-tagged bodies before health
 * drops, and it reloads the active scene when health reaches zero. moveSwap applies a queued
 * movement multiplier.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Ship : MonoBehaviour
{

    public UnityEngine.UI.Slider mySlider;
    public float nextMovement;
    public float maxMovement;
    public float movement = 1.0f;

    private Vector3 acceleration = new Vector3(0.0f, 0.0f, 0.0f);
    private Vector3 velocity = new Vector3(0.0f, 0.0f, 0.0f);
    public float maxVelocity = 1.0f;
    public float accelerationFactor = 1.0f;
    public float DragFactor = 1.0f;

    public float xMin = -1.0f;
    public float xMax = 1.0f;
    public float yMin = -1.0f;
    public float yMax = 1.0f;

    public GameObject projectileObject;
    public GameObject projectileSpawn;
    public float maxProjectiles;

    public GameObject rocketObject;
    public GameObject rocketSpawn;
    public float rockets = 0f;
    public float maxRockets;

    // powerups/bonuses
    public SpriteRenderer myShield;
    public float shieldDuration;
    private float shieldTimer;
    public float shields = 0f;
    public float maxShield;

    // dash
    public float dashs;
    public float maxDashs;
    public float dashTimer;
    public float dashDuration;
    public float dashPower;
    
    // power up state and parameters
    public bool powerUpLifeIsActive;
    public bool powerUpMagnetIsActive;
    public bool powerUpPerfectIsActive;
    public bool powerUpDoubleShotIsActive;
    public bool powerUpTripleShotIsActive;
    public float powerUpDoubleShotOffsetX;
    public float powerUpTripleShotOffsetX;
    public float powerUpTripleShotOffsetY;
    public float powerUpMagnetRadius;
    public SpriteRenderer repair1;
    public SpriteRenderer repair2;
    public SpriteRenderer repair3;
    public SpriteRenderer repair4;
    public int health;

    // Start is called before the first frame update
    void Start()
    {
        

    }

    // Update is called once per frame
    void Update()
    {
        mySlider.value = health;

        // The input is normalized, so diagonal input is not faster: the acceleration has magnitude
        // accelerationFactor, or zero with no input.
        acceleration = accelerationFactor*(new Vector3(Input.GetAxis("HorizontalP1"), Input.GetAxis("VerticalP1"), 0.0f)).normalized;

        // Drag runs before the new acceleration is added. It lowers speed by DragFactor per second
        // and stops at zero instead of reversing.
        velocity = Vector3.MoveTowards(velocity,new Vector3(0.0f,0.0f,0.0f),DragFactor*Time.deltaTime);

        velocity+=Time.deltaTime*acceleration;
        // The speed cap is movement times maxVelocity. For example, movement 0.4 and maxVelocity 1
        // give at most 0.4 units per second.
        velocity = Vector3.ClampMagnitude(velocity,movement*maxVelocity);

        transform.Translate(Time.deltaTime * velocity);

        // Each axis is clamped into its min..max range after the move, and z is forced to 0.
        float X = Mathf.Min(Mathf.Max(transform.position.x,xMin),xMax);
        float Y = Mathf.Min(Mathf.Max(transform.position.y,yMin),yMax);
        transform.position = new Vector3(X,Y,0);

        // The timer bottoms out at exactly 0, which the fire check below compares against.
        projectileCooldownTimer = Mathf.Max(projectileCooldownTimer-Time.deltaTime,0.0f);

        // GetButtonDown fires once per press. Each press costs one projectile, however many copies
        // are spawned.
        if(Input.GetButtonDown("ProjectileButton") && !Input.GetButton("ActivatorButton") && projectileCooldownTimer == 0f && projectiles >= 1)
        {
            projectiles = projectiles-1;
            // Triple shot takes priority over double shot. It spawns left and right copies plus
            // one copy offset along y.
            if (powerUpTripleShotIsActive){
                Instantiate(projectileObject,projectileSpawn.transform.position+new Vector3(powerUpTripleShotOffsetX,0f,0f),Quaternion.identity);
                Instantiate(projectileObject,projectileSpawn.transform.position+new Vector3(-1f*powerUpTripleShotOffsetX,0f,0f),Quaternion.identity);
                Instantiate(projectileObject,projectileSpawn.transform.position+new Vector3(0f,powerUpTripleShotOffsetY,0f),Quaternion.identity);                
            }
            else if (powerUpDoubleShotIsActive){
                Instantiate(projectileObject,projectileSpawn.transform.position+new Vector3(powerUpDoubleShotOffsetX,0f,0f),Quaternion.identity);
                Instantiate(projectileObject,projectileSpawn.transform.position+new Vector3(-1f*powerUpDoubleShotOffsetX,0f,0f),Quaternion.identity);
            }
            else{
                Instantiate(projectileObject,projectileSpawn.transform.position,Quaternion.identity);
            }
            projectileCooldownTimer = projectileCooldownMax;
        }

        rocketCooldownTimer = Mathf.Max(rocketCooldownTimer-Time.deltaTime,0.0f);

        if(Input.GetButtonDown("RocketButton") && !Input.GetButton("ActivatorButton") && rocketCooldownTimer == 0f && rockets >= 1)
        {
            Instantiate(rocketObject,rocketSpawn.transform.position,Quaternion.identity);
            rocketCooldownTimer = rocketCooldownMax;
            rockets = rockets-1;
        }

        // DASH

        if(Input.GetButtonDown("DashButton") && !Input.GetButton("ActivatorButton") && dashs >= 1 && dashTimer == 0f)
        {
            dashs = dashs-1;
            // While a dash lasts, the speed cap is multiplied. For example, maxVelocity 1 and
            // dashPower 2 give 2 for dashDuration seconds.
            maxVelocity *= dashPower;
            dashTimer = dashDuration;
        }
        if(dashTimer > 0.0f)
        {
            // MoveTowards lands exactly on 0. The restore below therefore runs once, and a new
            // dash, which requires dashTimer == 0, becomes possible again.
            dashTimer = Mathf.MoveTowards(dashTimer,0.0f,Time.deltaTime);
            if(dashTimer == 0.0f)
            {
                maxVelocity /= dashPower;
            }
        }

        // SHIELD
        if(Input.GetButtonDown("ShieldButton") && !Input.GetButton("ActivatorButton") && shields >= 1)
        {
            shields = shields-1;
            // Shields stack and run one after another. With two shields and shieldDuration 5, the
            // shield stays visible for about 10 seconds.
            shieldCount++;
        }
        if (shieldCount > 0)
        {
            myShield.enabled = true;
        }
        else
        {
            myShield.enabled = false;
        }

        if (shieldCount > 0){
            shieldTimer += Time.deltaTime;
        }
        
        // The shared timer is reset each time one shield's duration runs out, so the next stacked
        // shield gets its full duration.
        if(shieldTimer > shieldDuration)
        {
            shieldTimer = 0f;
            shieldCount--;
            if (shieldCount<0) shieldCount = 0;
        }

        // Requires a SliderDisplay on this GameObject. Each fill is the current count over its
        // maximum; for example, 3 of 6 projectiles gives 0.5.
        SliderDisplay mySliders = GetComponent<SliderDisplay>();
        mySliders.fuelFill = movement/maxMovement;
        mySliders.ammunitionFill = projectiles/maxProjectiles;
        mySliders.rocketFill = rockets/maxRockets;
        mySliders.shieldFill = shields/maxShield;
        mySliders.boostFill = dashs/maxDashs;
        
    }

    void OnTriggerEnter2D (Collider2D collision) {
        // Only colliders with an attached rigidbody tagged Enemy get past these checks. Anything
        // else returns early and is not destroyed.
        if(collision.attachedRigidbody)
        {
            if(collision.attachedRigidbody.gameObject.tag == "Enemy")
            {
                // Each enemy hit removes one stacked shield instead of health.
                if (shieldCount >= 1f)
                {
                    shieldCount -= 1f;
                    if (shieldCount<0) shieldCount = 0;
                    // With the last shield gone, the next one starts its duration afresh.
                    if (shieldCount == 0) shieldTimer = 0f;
                }
                
                else
                {
                    health -= 1;
                    if(health <= 0)
                    {
                        // Reloading the active scene restarts the level from scratch.
                        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                    } 
                }
            } else
            return;
        } else return;

        // The collider's own GameObject is destroyed whether a shield absorbed the hit or health
        // was lost.
        Destroy(collision.gameObject);
        
    }
    public void moveSwap()
    {
        // The queued value becomes the new speed scale and fuel fill, and 0.4 is queued for the
        // next call.
        movement = nextMovement;
        nextMovement = 0.4f;
    }
    
    // reloading states
    public float projectileCooldownMax = 0.25f;
    /// <summary>
    /// This timer and the rocket timer below are private and are counted down in Update.
    /// </summary>
    private float projectileCooldownTimer = 0.0f;
    public float projectiles = 0f;
    public float rocketCooldownMax = 0.5f;
    private float rocketCooldownTimer = 0.0f;
    /// <summary>
    /// Counts active stacked shields. It is raised by ShieldButton and lowered by duration expiry
    /// or enemy hits.
    /// </summary>
    public float shieldCount = 0f;
}
