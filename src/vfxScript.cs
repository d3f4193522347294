/*
 * Counts destroyTimer down by frame time and destroys the object once it drops below zero.
 */
using UnityEngine;

public class vfxScript : MonoBehaviour
{
    public float destroyTimer = 5;
    void Update()
    {
        destroyTimer -= Time.deltaTime;
        if (destroyTimer < 0)
        {
            Destroy(gameObject);
        }
    }
}
