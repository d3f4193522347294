/*
 * Scrolls the main texture of one material on this object's renderer, with an offset that grows
 * linearly with time.
 */
using UnityEngine;

public class UVscroll : MonoBehaviour
{

    //Scroll main texture based on time

    public float scrollSpeedX = 0.5f;
    public float scrollSpeedY = 0.5f;
     public int materialId;

    Renderer rend;
    void Start () {
        rend = GetComponent<Renderer> ();

       
    }
    void Update () {
        // Derived from absolute time. For example, after 4 seconds at speed 0.5 the offset is 2.
        float offsetX = Time.time * scrollSpeedX;
        float offsetY = Time.time * scrollSpeedY;
        

        // materialId must be a valid index into the renderer's materials.
        rend.materials[materialId].SetTextureOffset("_MainTex", new Vector2(offsetX, offsetY));
    }
}
