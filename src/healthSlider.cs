using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class healthSlider : MonoBehaviour
{
    private TMP_Text txt;
    public Slider slider;
    void Update()
    {
        txt.text = string.Format("{0}/{1}",slider.value, slider.maxValue);
    }
}
