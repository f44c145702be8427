// Stand-in for UnityEngine.Networking (UNet HLAPI): host only, no transport. StartHost runs the NetworkManager
// callbacks in UNet's host order (OnStartHost, OnStartServer, OnServerConnect, OnStartClient, OnClientConnect,
// then through the base OnClientConnect: OnServerReady, OnServerAddPlayer) for one local connection; the base
// OnServerAddPlayer instantiates playerPrefab and spawns it as that connection's local player. There is no
// online scene, so the scene-changed callbacks are never raised. [Command] and [ClientRpc] are plain
// attributes: on a host both run here, which is what direct calls do.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Method)] public class CommandAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ClientRpcAttribute : Attribute { }

    public class NetworkConnection { }

    public class NetworkClient { }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isLocalPlayer { get; private set; }

        public virtual void OnStartServer() { }
        public virtual void OnStartClient() { }
        public virtual void OnStartAuthority() { }
        public virtual void OnStartLocalPlayer() { }
        public virtual void OnSetLocalVisibility(bool vis) { }
        // false: keep the default observers (every ready connection).
        public virtual bool OnRebuildObservers(HashSet<NetworkConnection> observers, bool initialize) => false;

        // The spawn of a host's own player, in UNet's order (server side, then the local client side).
        internal static void SpawnLocalPlayer(GameObject player, NetworkConnection conn)
        {
            var behaviours = player.GetComponentsInChildren<NetworkBehaviour>(true);
            foreach (var b in behaviours) b.OnStartServer();
            var observers = new HashSet<NetworkConnection> { conn };
            foreach (var b in behaviours) b.OnRebuildObservers(observers, true);
            foreach (var b in behaviours) b.OnSetLocalVisibility(true);
            foreach (var b in behaviours) b.isLocalPlayer = true;
            foreach (var b in behaviours) b.OnStartClient();
            foreach (var b in behaviours) b.OnStartAuthority();
            foreach (var b in behaviours) b.OnStartLocalPlayer();
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public GameObject playerPrefab;
        public NetworkClient client;
        bool isNetworkActive;

        NetworkConnection localConnection;

        public NetworkClient StartHost()
        {
            if (isNetworkActive) return client;
            isNetworkActive = true;
            localConnection = new NetworkConnection();
            OnStartHost();
            OnStartServer();
            OnServerConnect(localConnection);
            client = new NetworkClient();
            OnStartClient(client);
            OnClientConnect(localConnection);
            return client;
        }

        public virtual void OnStartHost() { }
        public virtual void OnStartServer() { }
        public virtual void OnServerConnect(NetworkConnection conn) { }
        public virtual void OnStartClient(NetworkClient client) { }

        // Ready the connection and ask for its player (what ClientScene.Ready/AddPlayer do).
        public virtual void OnClientConnect(NetworkConnection conn)
        {
            OnServerReady(conn);
            OnServerAddPlayer(conn, 0);
        }

        public virtual void OnServerSceneChanged(string sceneName) { }
        public virtual void OnServerReady(NetworkConnection conn) { }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            if (playerPrefab == null) { Debug.LogError("The PlayerPrefab is empty on the NetworkManager."); return; }
            var player = Instantiate(playerPrefab, playerPrefab.transform.position, playerPrefab.transform.rotation);
            NetworkBehaviour.SpawnLocalPlayer(player, conn);
        }

        // Never raised: no online scene, no remote connection.
        public virtual void OnClientSceneChanged(NetworkConnection conn) { }
        public virtual void OnServerDisconnect(NetworkConnection conn) { }

        public virtual void OnStopHost() { }
        public virtual void OnStopServer() { }
        public virtual void OnStopClient() { }
    }
}
