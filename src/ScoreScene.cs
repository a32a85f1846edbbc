/*
 * Fills the end-of-round score panel each time it is enabled. It picks a random ad coin
 * multiplier, shows the best score and this round's coins, and counts the score text up over 1.3
 * seconds. The multiplied amount is stored in showADSGetCoin so AddADCoin later credits exactly
 * what the panel displayed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class ScoreScene : MonoBehaviour {
    [SerializeField]
    private GameObject[] downButtons;

    [SerializeField]
    private Text scoreText, bestScoreText;

    [SerializeField]
    private Text getCoinAdsText, getCoinAdsBalloonText; // +ADS

    [SerializeField]
    private Text thisRoundGetCoinText;

    public int showADSGetCoin;

    private void OnEnable() {
        int balloonMagnification;
        float rand = Random.value;

        // Weighted pick from one uniform draw: 60% x2, 25% x3 and 15% x4; for example, rand 0.7
        // gives x3.
        if (rand <= 0.6f) { balloonMagnification = 2; }
        else if (rand <= 0.85f) { balloonMagnification = 3; }
        else { balloonMagnification = 4; }
        getCoinAdsBalloonText.text = "x" + balloonMagnification;

        showADSGetCoin = GameManager.Instance.gameGetCoin * balloonMagnification;
        getCoinAdsText.text = "GET " + showADSGetCoin.ToString("N0");
        bestScoreText.text = "BEST " + PlayerInfo.Instance.myData.bestScore + "M";
        thisRoundGetCoinText.text = GameManager.Instance.gameGetCoin.ToString("N0");
        StartCoroutine(ScoreDirection());
    }

    /// <summary>
    /// Credits the amount computed in OnEnable, so it depends on the panel having been enabled
    /// first.
    /// </summary>
    public void AddADCoin() {
        AudioManager.Instance.PlaySFX("ui_getcoin");
        PlayerInfo.Instance.AddCoin(showADSGetCoin, false);
    }

    IEnumerator ScoreDirection() {
        int startScore = 0;
        int targetScore = GameManager.Instance.score;

        float totalTime = 0;
        float duration = 1.3f;
        while (true) {
            totalTime += Time.deltaTime;

            // The ratio can pass 1 on the last frame, but Mathf.Lerp clamps it, so the final text
            // shows exactly the target score.
            float ratio = totalTime / duration;

            int directionScore = (int)(Mathf.Lerp(startScore, targetScore, ratio));

            scoreText.text = directionScore.ToString() + "M";

            if (ratio >= 1) {
                break;
            }

            yield return null;
        }

    }
}
