/*
 * Starts the Rail SDK at scene start, keeps its host object alive across scene loads, and pumps
 * SDK events every 0.1 seconds until the object is destroyed. Initialization first checks whether
 * the app must be relaunched, then initializes the SDK. On success it starts the event pump and
 * registers for system state changes; on failure it asks the application to quit. Teardown on
 * destroy runs only if initialization succeeded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using rail;

public class RailHelper : MonoBehaviour {
    RailCallBackHelper myCallbackHelper = null;
    bool initSDKSuccess = false;
    // Use this for initialization
    void Start () {
        RailInitialize();
    }

    public bool RailInitialize()
    {
        DontDestroyOnLoad(gameObject);
        RailGameID game_id = new RailGameID();
        game_id.id_ = (uint)ConfigManage.versionInfo.WeGameAppId;
        string[] should_argv = new string[1];
        should_argv[0] = string.Empty;
        // The app id comes from version config, and a single empty string is passed as the
        // argument list.
        bool res = rail_api.RailNeedRestartAppForCheckingEnvironment(game_id, 1, should_argv);
        if (res)
        {
            Debug.Log("Rail Need Restart");
            // Quitting does not end this call, so the SDK initialization below still runs;
            // Application.Quit is also ignored in the editor.
            exitGame();
        }

        initSDKSuccess = rail_api.RailInitialize();
        if (initSDKSuccess)
        {
            Debug.Log("Rail SDK initialization Success");
            InitRailCallBacks();
            return true;
        }
        else
        {
            Debug.Log("Rail SDK initialization failure"); 
            exitGame();
            return false;
        }
    }


    public void InitRailCallBacks()
    {
        // The pump's RailFireEvents calls dispatch pending SDK events to registered handlers such
        // as OnRailEvent.
        StartCoroutine("RunEvents");
        RailCallBackHelper.Instance.RegisterCallback(RAILEventID.kRailEventSystemStateChanged, OnRailEvent);

    }

    private IEnumerator RunEvents()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            rail_api.RailFireEvents();
        }
    }

    public void OnRailEvent(RAILEventID id, EventBase data)
    {
        Debug.Log("OnRailEvent");
        Debug.Log(data.result);
        // Events with a non-success result are logged and dropped.
        if (data.result != RailResult.kSuccess)
        {
            return;
        }

        if (id == RAILEventID.kRailEventUsersGetUsersInfo)
        {
            Debug.Log("Call Back kRailEventUsersGetUsersInfo");

        }
        if (id == RAILEventID.kRailEventSystemStateChanged)
        {
            RailSystemStateChanged events = (RailSystemStateChanged)data;
            if (events.state == RailSystemState.kSystemStatePlatformOffline)
            {
                
            }
            else if(events.state == RailSystemState.kSystemStatePlatformExit)
            {
               
            }
            
        }
        
    }
    
    void OnDestroy()
    {
        RailFinalize();
    }

    public void RailFinalize()
    {
        // Skips teardown when initialization failed, since no callbacks or pump were set up.
        if(!initSDKSuccess)
        {
            return;
        }
        RailCallBackHelper.Instance.UnregisterCallback(RAILEventID.kRailEventSystemStateChanged);
        StopAllCoroutines();
        RAIL_API_PINVOKE.CSharpRailUnRegisterAllEvent();
        rail_api.RailFinalize();
    }

    void exitGame()
    {
        Application.Quit();
    }
}
