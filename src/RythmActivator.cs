/*
 * While ActivatorButton is held, lets the player toggle four rhythms in the RythmManager's
 * nextRythms list. Every frame it copies their membership onto the Ship's four repair components.
 * Start finds the manager and ship by tag, replacing any values set in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class RythmActivator : MonoBehaviour
{

    public Rythm fireRythm;
    public Rythm rocketRythm;
    public Rythm shieldRythm;
    public Rythm dashRythm;

    public RythmManager myManager;
    public Ship player;

    // Start is called before the first frame update
    void Start()
    {
        myManager = GameObject.FindGameObjectWithTag("RythmManager").GetComponent<RythmManager>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Ship>();
    }
    void Update()
    {
        // GetButton is true for as long as the button is held, while GetButtonDown is true only on
        // the press frame, so each press toggles once.
        if (Input.GetButton("ActivatorButton"))
        {

            if (Input.GetButtonDown("ProjectileButton"))
            {
                // The Contains check means a press removes a rhythm that is already queued and
                // adds it otherwise, so the list never holds it twice.
                if (myManager.nextRythms.Contains(fireRythm))
                {
                    myManager.nextRythms.Remove(fireRythm);
                }
                else
                {
                    myManager.nextRythms.Add(fireRythm);
                }
            }
            if (Input.GetButtonDown("RocketButton"))
            {
                if (myManager.nextRythms.Contains(rocketRythm))
                {
                    myManager.nextRythms.Remove(rocketRythm);
                }
                else
                {
                    myManager.nextRythms.Add(rocketRythm);
                }
            }
            if (Input.GetButtonDown("ShieldButton"))
            {
                if (myManager.nextRythms.Contains(shieldRythm))
                {
                    myManager.nextRythms.Remove(shieldRythm);
                }
                else
                {
                    myManager.nextRythms.Add(shieldRythm);
                }
            }
            if (Input.GetButtonDown("DashButton"))
            {
                if (myManager.nextRythms.Contains(dashRythm))
                {
                    myManager.nextRythms.Remove(dashRythm);
                }
                else
                {
                    myManager.nextRythms.Add(dashRythm);
                }
            }
        }
      


        // Runs every frame whether or not the activator is held, so changes made to nextRythms
        // elsewhere also show.
        player.repair1.enabled =  myManager.nextRythms.Contains(fireRythm);
        player.repair2.enabled =  myManager.nextRythms.Contains(rocketRythm);
        player.repair3.enabled =  myManager.nextRythms.Contains(shieldRythm);
        player.repair4.enabled =  myManager.nextRythms.Contains(dashRythm);
    }
}
