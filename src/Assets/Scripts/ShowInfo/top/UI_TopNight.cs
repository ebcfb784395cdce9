/*
 * Shows the current day through a localized format template, and the season as "S" plus its
 * number, once when the panel starts.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UI_TopNight : UI_Base {

    public Text DayText;
    public Text MatchText;
    public override void Start()
    {
        base.Start();
        DayText.text = string.Format(ScriptLocalization.DAY_0, this.clubController.Day);
        this.MatchText.text = "S" + this.clubController.Season;
	}
}
