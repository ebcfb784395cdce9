/*
 * Fills one leaderboard row with the club's name, win day, scores, win time and rank. It also
 * picks a quality sprite from the finish rate reported for the win day.
 */
using UnityEngine;
using UnityEngine.UI;

public class leaderBoard : MonoBehaviour {

	public Text rankText;
	public Text winDayText;
	public Text nameText;
	public Text compositeScoreText;
	public Text teamScoreText;
	public Text winTimeText;
	public Image winRateImage;

	public void initData(leaderBoardInfo info, int rank) {
		winDayText.text = info.winDay.ToString();
		nameText.text = info.clubName.ToString();
		compositeScoreText.text = CommonManage.getLanguageByID("UI_words_73") + ":" + info.compositeScore.ToString();
		teamScoreText.text = CommonManage.getLanguageByID("UI_words_74") + ":" + info.teamScore.ToString();

		winTimeText.text = CommonManage.GetDateTime(info.winTime).ToString();
		// Rank is the row's 1-based position in the ordered list, as passed by the caller.
		rankText.text = "No." + rank;

        int finishRate = CompetitionManage.getGameFinishRateByDay(info.winDay);
        int spriteColorIndex = 0;

        // Finish rate 3 maps to sprite 2, 4 maps to 4 and 5 maps to 6. Any other rate keeps sprite
        // 0.
        switch (finishRate) {
            case 3:
                spriteColorIndex = 2;
                break;
            case 4:
                spriteColorIndex = 4;
                break;
            case 5:
                spriteColorIndex = 6;
                break;
        }
        winRateImage.sprite = UIController.singleton.qualityLevelSprites[spriteColorIndex];
	}


}
