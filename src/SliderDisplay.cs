using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Copies the public fill numbers into the sliders every frame; the ship writes the numbers, this
/// class only displays them.
/// </summary>
public class SliderDisplay : MonoBehaviour
{
    public Slider Ammunition;
    public Slider Rockets;
    public Slider Shield;
    public Slider Boost;
    public Slider Fuel;

    // this hook up the fill number from ship to the display
    public float ammunitionFill;
    public float rocketFill;
    public float shieldFill;
    public float boostFill;
    public float fuelFill;

    // update the slider with the fill number
    void Update()
    {
        // Slider clamps each value to its own min and max, so a fill outside that range shows as
        // empty or full.
        this.Ammunition.value = ammunitionFill;
        this.Rockets.value = rocketFill;
        this.Shield.value = shieldFill;
        this.Boost.value = boostFill;
        this.Fuel.value = fuelFill;
    }
}
