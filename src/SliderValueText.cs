/*
 * Shows a slider's progress as value over range, both measured from minValue. With min 2, value 5
 * and max 10, the text reads "3/8".
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(TMP_Text))]
public class SliderValueText : MonoBehaviour
{

    private TMP_Text txt;
    public Slider slider;

    void Awake()
    {
        txt = GetComponent<TMP_Text>();
    }

    void Update()
    {
        txt.text = string.Format("{0}/{1}", slider.value - slider.minValue, slider.maxValue - slider.minValue);
    }
}
