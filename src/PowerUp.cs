/*
 * A pickup that hides its sprite when a Player-tagged collider touches it. On the next Update it
 * sets the Ship flag matching its PowerType and destroys itself. A MultiShot pickup turns on
 * double shot first and triple shot on any later pickup.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{
    private bool getsActivated;
    /// <summary>
    /// Guards against collecting twice if the player touches it again before Destroy takes effect.
    /// </summary>
    private bool isCollected;
    public PowerType myPowerType;

    // Start is called before the first frame update
    void Start()
    {
        isCollected = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Applying the effect in Update instead of the trigger callback delays it by one frame.
        if (getsActivated)
        {
            if(myPowerType == PowerType.MultiShot) {
 				if ( ! GameObject.FindGameObjectWithTag("Player").GetComponent<Ship>().powerUpDoubleShotIsActive) {
					GameObject.FindGameObjectWithTag("Player").GetComponent<Ship>().powerUpDoubleShotIsActive = true;
				}
				else {
					GameObject.FindGameObjectWithTag("Player").GetComponent<Ship>().powerUpTripleShotIsActive = true;
				}

			}
            if(myPowerType == PowerType.Magnet) {
				GameObject.FindGameObjectWithTag("Player").GetComponent<Ship>().powerUpMagnetIsActive = true;
			}
			if(myPowerType == PowerType.RhythmPerfect) {
				GameObject.FindGameObjectWithTag("Player").GetComponent<Ship>().powerUpPerfectIsActive = true;
			}

			if(myPowerType == PowerType.HealthUp) {
				GameObject.FindGameObjectWithTag("Player").GetComponent<Ship>().powerUpLifeIsActive = true;
			}

			Destroy(gameObject);
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player" && !isCollected)
        {
            isCollected = true;

            getsActivated = true;
            gameObject.GetComponent<SpriteRenderer>().enabled = false;

        }
    }
}
