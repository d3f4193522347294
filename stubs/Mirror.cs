// Stand-in for Mirror networking (the game's server, not rebuilt): the server and the one client run
// in the same process, as Mirror's host mode does, with no sockets. Commands and ClientRpcs are plain
// calls; a changed [SyncVar] calls its hook once a frame, as a client receiving the update would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Mirror
{
    public class NetworkIdentity : MonoBehaviour
    {
        public uint netId { get; internal set; }
        internal bool isServer, isLocalPlayer;
    }

    /// <summary>A client's connection on the server; Mirror hands it to a command as its sender.</summary>
    public class NetworkConnectionToClient
    {
        public NetworkIdentity identity;
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        NetworkIdentity identity
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<NetworkIdentity>() is NetworkIdentity id) return id;
                return null;
            }
        }

        public bool isServer => identity is NetworkIdentity id && id.isServer;
        public bool isLocalPlayer => identity is NetworkIdentity id && id.isLocalPlayer;
        public bool authority => isLocalPlayer;
        public uint netId => identity?.netId ?? 0;
        public virtual void OnStartAuthority() { }
    }

    public static class NetworkServer
    {
        public static bool active;
        public static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();
        static uint lastNetId;
        static readonly Dictionary<NetworkBehaviour, object[]> seen = new Dictionary<NetworkBehaviour, object[]>();

        public static void Spawn(GameObject obj)
        {
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            identity.netId = ++lastNetId;
            identity.isServer = true;
            spawned[identity.netId] = identity;
            if (!obj.activeSelf) obj.SetActive(true);
            foreach (NetworkBehaviour b in obj.GetComponents<NetworkBehaviour>())
                seen[b] = SyncVars(b).Select(f => f.GetValue(b)).ToArray();
        }

        public static void Destroy(GameObject obj)
        {
            spawned.Remove(obj.GetComponent<NetworkIdentity>().netId);
            UnityEngine.Object.Destroy(obj);
        }

        static readonly Dictionary<Type, FieldInfo[]> syncVars = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] SyncVars(NetworkBehaviour b)
        {
            Type type = b.GetType();
            if (!syncVars.TryGetValue(type, out FieldInfo[] fields))
                syncVars[type] = fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => f.IsDefined(typeof(SyncVarAttribute))).ToArray();
            return fields;
        }

        internal static void Synchronize()
        {
            foreach (var entry in seen.ToList())
            {
                NetworkBehaviour b = entry.Key;
                if (b == null) { seen.Remove(b); continue; }
                FieldInfo[] fields = SyncVars(b);
                for (int i = 0; i < fields.Length; i++)
                {
                    object old = entry.Value[i], now = fields[i].GetValue(b);
                    // A hook fires only when the value differs at LateUpdate, so a value changed
                    // and changed back within one frame fires none. Mirror in host mode calls the
                    // hook from the generated setter at once on each change.
                    if (Equals(old, now)) continue;
                    entry.Value[i] = now;
                    string hook = fields[i].GetCustomAttribute<SyncVarAttribute>().hook;
                    if (hook != null) EngineHost.Send(b, hook, old, now);
                }
            }
        }

        internal static void Shutdown()
        {
            active = false;
            spawned.Clear();
            seen.Clear();
        }
    }

    public static class NetworkClient
    {
        public static bool active;
    }

    public class NetworkManager : MonoBehaviour
    {
        public GameObject playerPrefab;

        /// <summary>Host mode: starts the in-process server, spawns the scene's networked objects, then the local player.</summary>
        public void StartClient()
        {
            // This also starts the server, as Mirror's StartHost does; Mirror's StartClient only
            // connects a client.
            NetworkServer.active = NetworkClient.active = true;
            foreach (GameObject go in EngineHost.SceneObjects)
                if (go.GetComponent<NetworkIdentity>() is NetworkIdentity id && id.netId == 0) NetworkServer.Spawn(go);
            GameObject player = Instantiate(playerPrefab, transform.position, Quaternion.identity);
            player.GetComponent<NetworkIdentity>().isLocalPlayer = true;
            NetworkServer.Spawn(player);
            foreach (NetworkBehaviour b in player.GetComponents<NetworkBehaviour>())
                EngineHost.Guard(b.OnStartAuthority);
        }

        public void StopClient()
        {
            NetworkClient.active = false;
            NetworkServer.Shutdown();
        }

        void LateUpdate() => NetworkServer.Synchronize();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute
    {
        public string hook;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
        public bool requiresAuthority = true;
    }

    [AttributeUsage(AttributeTargets.Method)] public class ClientRpcAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ClientCallbackAttribute : Attribute { }
    /// <summary>
    /// These attributes guard nothing here, while Mirror's weaver makes a [Server] or [Client]
    /// method return early with a warning when called on the wrong side.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)] public class ServerAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ClientAttribute : Attribute { }
}
