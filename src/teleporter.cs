/*
 * Moves the local player to teleportLocation on trigger entry. It also makes cameraRPG jump to the
 * same point.
 */
using UnityEngine;

public class teleporter : MonoBehaviour
{
    public Transform teleportLocation;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && other.transform == playerNetwork.localPlayerTransform)
        {
            other.transform.position = teleportLocation.position;
            //aslo move the camera
            cameraRPG.instance.Teleport(teleportLocation.position);
        }
    }
}
