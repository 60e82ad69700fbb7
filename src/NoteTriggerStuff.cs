/*
 * Applies one note's hit or miss to the Player ship's resource counters and shows a rating sprite
 * in one of four lanes. fail subtracts a quarter of the given per-note amount. success grades a
 * timing score against the RythmManager thresholds and adds a scaled amount. Both then show the
 * rating and clamp the counters. As a plain class, its effect, effectPerNote, button and myManager
 * fields must be set before success is called.
 */
using UnityEngine;

public class NoteTriggerStuff
{
    public rythmEffect effect;
    public float effectPerNote;
    public int button;
    public RythmManager myManager;

    /// <summary>
    /// Inside this method the parameters hide the same-named fields. Example: effectPerNote 4
    /// removes 1 from the chosen counter.
    /// </summary>
    public void fail(rythmEffect effect, float effectPerNote)
    {
        Ship ship = GameObject.FindGameObjectWithTag("Player").GetComponent<Ship>();

        if (effect == rythmEffect.Move)
        {
            // Only one branch matches an effect, so a miss changes a single counter.
            ship.nextMovement -= 0.25f * effectPerNote;
        }
        if (effect == rythmEffect.Shoot)
        {
            ship.projectiles -= 0.25f * effectPerNote;
        }
        if (effect == rythmEffect.Rocket)
        {
            ship.rockets -= 0.25f * effectPerNote;
        }
        if (effect == rythmEffect.Shield)
        {
            ship.shields -= 0.25f * effectPerNote;
        }
        if (effect == rythmEffect.Dash)
        {
            ship.dashs -= 0.25f * effectPerNote;
        }
        fillText(0);
        applyChanges();
    }

    /// <summary>
    /// Thresholds are tested in order, each shifted by late_offset. With late_offset 0.1,
    /// difficulty_perfect 0.2 and difficulty_good 0.4, a score of 0.05 is good, 0.25 perfect, 0.45
    /// good, and 0.6 ok.
    /// </summary>
    public void success(float sixteenthScore)
    {
        Ship ship = GameObject.FindGameObjectWithTag("Player").GetComponent<Ship>();

        float change = 0;
        int quality;
        if (sixteenthScore <= myManager.late_offset)
        {
            change = effectPerNote * myManager.factor_good;
            quality = 2;
        }
        else if (sixteenthScore <= myManager.difficulty_perfect + myManager.late_offset)
        {
            change = effectPerNote * myManager.factor_perfect;
            quality = 3;
        }
        else if (sixteenthScore <= myManager.difficulty_good + myManager.late_offset)
        {
            change = effectPerNote * myManager.factor_good;
            quality = 2;
        }
        else
        {
            change = effectPerNote * myManager.factor_ok;
            quality = 1;
        }

        // Quality 3, 2, 1 and 0 mean perfect, good, ok and bad, the last used only by fail.
        fillText(quality);

        if (effect == rythmEffect.Move)
        {
            ship.nextMovement += change;
        }
        if (effect == rythmEffect.Shoot)
        {
            ship.projectiles += change;
            Debug.Log(ship.projectiles);
        }
        if (effect == rythmEffect.Rocket)
        {
            ship.rockets += change;
        }
        if (effect == rythmEffect.Shield)
        {
            ship.shields += change;
        }
        if (effect == rythmEffect.Dash)
        {
            ship.dashs += change;
        }
        applyChanges();
    }

    private void applyChanges()
    {
        Ship ship = GameObject.FindGameObjectWithTag("Player").GetComponent<Ship>();

        // Each counter is held between 0 and its maximum after every change, so misses cannot push
        // it below zero and hits cannot overfill it.
        ship.nextMovement = Mathf.Clamp(ship.nextMovement, 0, ship.maxMovement);
        ship.projectiles = Mathf.Clamp(ship.projectiles, 0, ship.maxProjectiles);
        ship.rockets = Mathf.Clamp(ship.rockets, 0, ship.maxRockets);
        ship.shields = Mathf.Clamp(ship.shields, 0, ship.maxShield);
    }

    private void fillText(int quality)
    {
        // Maps quality to the manager's sprite, with bad as the fallback for 0.
        Sprite img = quality == 3 ? myManager.perfect : (quality == 2 ? myManager.good : (quality == 1 ? myManager.ok : myManager.bad));
        if (button == 1)
        {
            myManager.text1.sprite = img;
            myManager.text1.gameObject.SetActive(true);
            // A bad rating's timer starts 0.5 lower than the others. A button outside 1–4 shows
            // nothing.
            myManager.text1Timer = myManager.textDuration - (quality == 0? 0.5f : 0);
        }
        if (button == 2)
        {
            myManager.text2.sprite = img;
            myManager.text2.gameObject.SetActive(true);
            myManager.text2Timer = myManager.textDuration - (quality == 0 ? 0.5f : 0);
        }
        if (button == 3)
        {
            myManager.text3.sprite = img;
            myManager.text3.gameObject.SetActive(true);
            myManager.text3Timer = myManager.textDuration - (quality == 0 ? 0.5f : 0);
        }
        if (button == 4)
        {
            myManager.text4.sprite = img;
            myManager.text4.gameObject.SetActive(true);
            myManager.text4Timer = myManager.textDuration - (quality == 0 ? 0.5f : 0);
        }
    }
}
