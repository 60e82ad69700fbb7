using UnityEngine;

/// <summary>
/// Cycles three flame frames, showing one default flame and, while dashing, the matching special
/// flame.
/// </summary>
public class Thruster : MonoBehaviour
{
    private Ship Shipskript;

    //Sprite die Animiert werden soll
    public SpriteRenderer[] defaultfire;
    public SpriteRenderer[] specialfire;
    //respektive Frame_time
    public float frametime;

    //timer
    float timer;

    private void Start()
    {
        Shipskript = GetComponent<Ship>();
    }

    // Update is called once per frame
    void Update()
    {
        //führt im Fixed Time Intervall dieses Script aus
        timer = timer + Time.deltaTime;
        // Timer resets to zero instead of subtracting frametime, so leftover time is dropped and
        // frames run slightly slow.
        if (timer >= frametime)
        {

            activeframe++;

            if (activeframe >= 3)
            {
                activeframe = 0;
            }

            timer = 0;
        }

        // Both arrays need at least three entries, or indexing throws.
        for (int i = 0; i <= 2; i++)
        {
            defaultfire[i].enabled = false;
            specialfire[i].enabled = false;
        }

        defaultfire[activeframe].enabled = true;

        // Special flame shows only while dashTimer is above zero.
        if (Shipskript.dashTimer > 0)
            specialfire[activeframe].enabled = true;
    }

    //Aktiver Frame des Sprites
    int activeframe = 0;


}
