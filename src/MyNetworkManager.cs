/*
 * Networking manager that logs a marker for each host, server and client lifecycle callback. Each
 * override then calls the base NetworkManager method, so the built-in handling is unchanged.
 * Overrides that only log must keep their base call; without it, players, readiness or cleanup
 * stop working.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MyNetworkManager : NetworkManager
{

    public GameStatus gameStatus;

    void Start()
    {
        
    }

    public override void OnStartHost()
    {
        Debug.Log("_OnStartHost");
        base.OnStartHost();
    }

    public override void OnStartServer()
    {
        Debug.Log("_OnStartServer");
        base.OnStartServer();        
    }

    public override void OnServerConnect(NetworkConnection conn)
    {
        Debug.Log("_OnServerConnect");
        base.OnServerConnect(conn);
    }

    public override void OnStartClient(NetworkClient client)
    {
        Debug.Log("_OnStartClient");
        base.OnStartClient(client);
    }

    public override void OnClientConnect(NetworkConnection conn)
    {
        Debug.Log("_OnClientConnect");
        // The base method marks the client ready and, with auto player creation on, requests a
        // player.
        base.OnClientConnect(conn);
    }

    public override void OnServerSceneChanged(string sceneName)
    {
        Debug.Log("_OnServerSceneChanged");
        base.OnServerSceneChanged(sceneName);
    }

    public override void OnServerReady(NetworkConnection conn)
    {
        Debug.Log("_OnServerReady");
        base.OnServerReady(conn);
    }

    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
    {
        Debug.Log("_OnServerAddPlayer");
        // The base method spawns the player prefab and adds it for this connection.
        base.OnServerAddPlayer(conn, playerControllerId);
    }

    public override void OnClientSceneChanged(NetworkConnection conn)
    {
        Debug.Log("_OnClientSceneChanged");
        base.OnClientSceneChanged(conn);
    }

    public override void OnServerDisconnect(NetworkConnection conn)
    {
        Debug.Log("_OnServerDisconnects");
        // The base method destroys the player objects owned by the closed connection.
        base.OnServerDisconnect(conn);
    }

    public override void OnStopHost()
    {
        Debug.Log("_OnStopHost");
        base.OnStopHost();
    }

    public override void OnStopServer()
    {
        Debug.Log("_OnStopServer");
        base.OnStopServer();
    }

    public override void OnStopClient()
    {
        Debug.Log("_OnStopClient");
        base.OnStopClient();
    }
}
