/*
 * Every frame, writes the slider's current and maximum value as text such as "75/100" into the
 * TMP_Text this component requires.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(TMP_Text))]
public class healthSlider : MonoBehaviour
{
    private TMP_Text txt;
    public Slider slider;

    void Awake()
    {
        txt = GetComponent<TMP_Text>();
    }

    void Update()
    {
        txt.text = string.Format("{0}/{1}",slider.value, slider.maxValue);
    }
}
