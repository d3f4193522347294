/*
 * Switches between outer and cave tilemap grids when the local player enters or leaves this
 * trigger. Entering shows the cave and exiting restores the outer grid.
 */
using UnityEngine;

public class roomChecker : MonoBehaviour
{
    public GameObject outerGrid;
    public GameObject caveGrid;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && other.transform == playerNetwork.localPlayerTransform)
        {
            outerGrid.SetActive(false);
            caveGrid.SetActive(true);
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        // Other players' colliders are ignored, so only this client's own view changes.
        if (other.tag == "Player" && other.transform == playerNetwork.localPlayerTransform)
        {
            outerGrid.SetActive(true);
            caveGrid.SetActive(false);
        }
    }
    void Update()
    {

    }
}
