/*
 * Server-side pickup that, every 0.4 to 0.6 seconds, finds the nearest player and, if that player
 * is within pickupDistance, hands itself over and is destroyed on the network. The random extra
 * interval makes scans of many pickups fall on different frames.
 */
using Mirror;
using UnityEngine;

public class pickup : NetworkBehaviour
{
    public item lootData;
    public string lootType = "default";


    private float updaterInterval = 0.4f;
    float t = 0;

    public float pickupDistance= 2.0f;

    public float closestPlayerDist = float.MaxValue;

    private void Awake()
    {
        updaterInterval += Random.Range(0, 0.2f);
    }

    [Server]
    void Update()
    {
        // find closest player at intervals
        if (t < updaterInterval)
        {
            t += Time.deltaTime;
            return;
        }
        ScanPlayers();
        t= 0;
    }

    private void ScanPlayers()
    {
        playerNetwork[] players = FindObjectsOfType<playerNetwork>();
        if (players.Length == 0)
        {
            return;
        }

        playerNetwork closestPlayer = players[0];
        // Reset on each scan so the field holds this scan's nearest distance; players[0] is kept
        // only until the loop finds a closer player.
        closestPlayerDist = float.MaxValue;

        foreach (playerNetwork player in players)
        {
            float dist = Vector3.Distance(transform.position, player.transform.position);
            if (dist < closestPlayerDist)
            {
                closestPlayer = player;
                closestPlayerDist = dist;
            }
        }

        if (closestPlayerDist < pickupDistance)
        {
            // PickupObject runs before Destroy, so the player receives this pickup while it still
            // exists.
            closestPlayer.PickupObject(this);
            NetworkServer.Destroy(gameObject);
        }
    }
}
