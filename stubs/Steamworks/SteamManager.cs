// Stand-in for Steamworks.NET's SteamManager (global namespace): the Steam client is not running here, so Initialized is always false.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized
    {
        get { return false; }
    }
}
