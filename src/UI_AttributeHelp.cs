/*
 * Help panel that only runs the base start and shows the gray backdrop.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
public class UI_AttributeHelp : UI_Base {

    public override void Start()
    {
        base.Start();

        showGrayFloor();
    }

}
