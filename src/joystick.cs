/*
 * On-screen touch joystick: pointerDown anchors the background at the touch, onDrag turns the
 * offset into an input vector, and pointerUp zeroes it. The static Input reads whichever instance
 * ran Awake last.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class joystick : MonoBehaviour
{
    public bool touchDown;
    public bool autoConfigMaxDist;
    public float maxDist;
    public Vector2 input;
    public Vector2 deltaPos;
    public Vector2 startPos, endPos;
    public RectTransform joyBG;
    public RectTransform joyStick;
    public static joystick instance;

    void Awake()
    {
        instance = this;
    }

    public static Vector2 Input {get { return instance.input; } }

    // Update is called once per frame
    void Update()
    {

    }
    public void onDrag(BaseEventData pointer)
    {
        PointerEventData ptr = pointer as PointerEventData;
        endPos = ptr.position;
        deltaPos = endPos - startPos;
        // Each axis is clamped to ±maxDist and then divided by it; with maxDist 100, a drag of
        // (150, 50) gives (1, 0.5), whose length of 1.118 normalizes to about (0.894, 0.447).
        deltaPos = new Vector2(Mathf.Clamp(deltaPos.x, -maxDist, maxDist), Mathf.Clamp(deltaPos.y, -maxDist, maxDist));
        Vector2 normal = new Vector2(deltaPos.x / maxDist, deltaPos.y / maxDist);

        // Dead zone: offsets under a tenth of maxDist zero the input and leave the knob where it
        // was.
        if (normal.magnitude < 0.1f)
        {
            input = Vector2.zero;
            return;
        }
        input = normal;
        input = input.magnitude > 1 ? input.normalized : input;
        // The knob moves by the input times half the background size, so full input reaches the
        // background's edge.
        joyStick.localPosition = new Vector2(input.x * (joyBG.sizeDelta.x / 2), input.y * (joyBG.sizeDelta.y / 2));
    }
    public void pointerDown(BaseEventData pointer)
    {
        PointerEventData ptr = pointer as PointerEventData;
        startJoy(ptr);
    }
    public void pointerUp()
    {
        endJoy();
    }
    private void startJoy(PointerEventData pointer)
    {
        startPos = pointer.position;
        joyBG.gameObject.SetActive(true);
        joyStick.gameObject.SetActive(true);
        joyStick.localPosition = Vector2.zero;
        joyBG.position = startPos;
        touchDown = true;
    }

    private void endJoy()
    {
        input = Vector2.zero;
        touchDown = false;
        joyStick.localPosition = Vector2.zero;
    }
}
