using UnityEngine;
using UnityEngine.UI;

public class Sections : MonoBehaviour
{
    public Slider Slider;
    public GameObject Section;
    public int Count;

    // Start is called before the first frame update
    void Start()
    {
        // Sections are placed from the slider's right edge leftwards, one every width / Count, in
        // the slider's own frame, as they are its children.
        // Count of 0 makes the spacing infinite, but the loop then never runs.
        float xPos = Slider.gameObject.GetComponent<RectTransform>().rect.width / 2;
        float sepDistance = (Slider.gameObject.GetComponent<RectTransform>().rect.width) / Count;
        for (int i = 0; i < Count; i++)
        {
            GameObject obj = Instantiate(Section, Slider.transform);
            Debug.Log(Slider.gameObject.GetComponent<RectTransform>().anchoredPosition.x);
            Debug.Log(xPos);
            obj.gameObject.transform.localPosition = new Vector2(xPos - (sepDistance * i), obj.gameObject.transform.localPosition.y);
        }
    }
}
