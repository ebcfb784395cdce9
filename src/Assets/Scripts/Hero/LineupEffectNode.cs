/*
 * Holds the lineup name text and offers an initData entry point taking a lineup id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using LitJson;

public class LineupEffectNode : MonoBehaviour {

    public Text lineupNameText;

    public void initData(int id) {

    }

}
