/*
 * Logs the Steam user's display name at startup when SteamManager has initialized, or a notice
 * that it has not.
 */
using UnityEngine;

public class SteamHelper : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (SteamManager.Initialized)
        {
            string name = Steamworks.SteamFriends.GetPersonaName();
            Debug.Log("name:" + name); 
        }
        else
        {
            print("SteamManager is not Initialized");
        }
	}
	
}
