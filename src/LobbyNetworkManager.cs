/*
 * A NetworkManager subclass that adds nothing to its base class.
 */
using UnityEngine.Networking;

public class LobbyNetworkManager : NetworkManager
{
}
