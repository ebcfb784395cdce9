/*
 * Logs a license-check result passed as a numeric string; codes 0 to 3 each log a message, and
 * other codes are ignored.
 */
using System;
using UnityEngine;


public class TapTapSdk : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    void onLicense(String code)
    {
        // Int32.Parse throws on an empty or non-numeric code before any case is reached.
        switch (Int32.Parse(code))
        {
            case 1:
                Debug.Log("get licence result  未装TapTap");
                break;
            case 0:
                Debug.Log("get licence result  已经授权");
                break;
            case 2:
                Debug.Log("get licence result  未授权");
                break;
            case 3:
                Debug.Log("get licence result  未装TapTap");
                break;
            default:
                break;
        }
    }
}
