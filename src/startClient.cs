/*
 * Starts the assigned NetworkManager as a client on Start. It also exposes the last-awoken
 * instance statically.
 */
using Mirror;
using UnityEngine;

public class startClient : MonoBehaviour
{
    public NetworkManager networkManager;
    public static startClient instance;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        networkManager.StartClient();
    }

    void Update()
    {

    }
}
