// Stand-in for TextMeshPro (plain): TMP_Text holds its text; TMP_InputField holds its text and
// raises onEndEdit when the edit ends.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }
    }
}
