/*
 * Draws a small immediate-mode GUI that lets the player join as a client, start as host, or stop
 * networking through a LobbyNetworkManager. Two flags hide the button for whichever mode is
 * running, and each frame they are cleared once the manager reports no active network. If no
 * manager is assigned, Start looks one up in the scene.
 */
using UnityEngine;

public class NetworkMenu : MonoBehaviour {
  public GameObject PlayerPrefab;
  public LobbyNetworkManager Host;

  private bool hostStarted = false;
  private bool clientStarted = false;
  private bool showMenu = true;

  void Start() {
    if (Host == null) Host = FindObjectOfType<LobbyNetworkManager>();
  }

  public void Stop() {
    Host.StopClient();
    Host.StopServer();
  }

  public void StartClient() {
    Host.networkAddress = "";
    Host.StartClient();
  }

  public void StartHost() {
    Host.networkAddress = "";
    Host.StartHost();
  }

  void OnGUI() {
    // Clearing the flags when the network goes inactive brings the start buttons back after a
    // failed or dropped connection.
    if (clientStarted && !Host.isNetworkActive) {
      clientStarted = false;
    }
    if (hostStarted && !Host.isNetworkActive) {
      hostStarted = false;
    }
    if (!clientStarted && GUI.Button(new Rect(4, 4, 128, 32), "")) {
      // Only the client path assigns the player prefab before starting.
      Host.playerPrefab = PlayerPrefab;
      clientStarted = true;
      hostStarted = false;
      StartClient();
    }
    if (!hostStarted && GUI.Button(new Rect(4, 38, 128, 32), "")) {
      hostStarted = true;
      clientStarted = false;
      StartHost();
    }
    // The stop button appears only while the manager reports an active network.
    if (Host.isNetworkActive) {
      if (GUI.Button(new Rect(4, 72, 128, 32), "")) {
        clientStarted = false;
        hostStarted = false;
        Stop();
      }
    }
  }
}
