using UnityEngine;
using UnityEngine.UI;
using System;
using CloudOnce;
using UnityEngine.SocialPlatforms;
using UnityEngine.Events;

/// <summary>
/// Runs when the end screen is shown. It banks the run's barnacles, submits the score and shows the
/// best score.
/// </summary>
public class DeathScreenDisplay : MonoBehaviour
{
    public float time = 4f;                 // Amount of time to show score screen before changing
    public Text currencyText;
    public Text scoreText;
    public Text highscoreText;

    public GameObject submitScoreButton;
    public GameObject signInProblemDialog;
    public GameObject signInLoading;

    private int score = 0;
    private long onlineHighScore = 0;

    public ScoreKeeper scoreKeeper;

    void OnEnable()
    {
        // Runs on every enable, so the screen should be enabled only once per run or barnacles are
        // added twice.
        CurrencyManager.AddBarnacles(CurrencyKeeper.barnaclesCollectedInRun);

        score = scoreKeeper.eggs;
        // Submitted regardless of sign-in. SubmitScore submits again after a successful sign-in.
        Leaderboards.HighScores.SubmitScore(score);
        scoreText.text = score.ToString();

        if(Cloud.IsSignedIn) {
            submitScoreButton.SetActive(false);
            GetGlobalHighScore();
        } else {
            submitScoreButton.SetActive(true);
            // Offline, the local best is replaced only by a strictly higher score. A tie shows the
            // existing local best.
            if (score > PlayerPrefsManager.GetHighScore())
            {
                PlayerPrefsManager.SetHighScore(score);
                highscoreText.text = "NEW BEST";
            }
            else
            {
                highscoreText.text = "LOCAL BEST: " + PlayerPrefsManager.GetHighScore().ToString();
            }
        }
        
        // Writes prefs to disk so currency and the high score survive the app closing.
        PlayerPrefs.Save();
    }

    private void GetGlobalHighScore() {
        // Runs asynchronously. Only the current player's entry is used, and the loop stops at the
        // first match.
        Leaderboards.HighScores.LoadScores((IScore[] scores) => {
            String highScore = null;
            
            foreach(IScore s in scores) {
                if (s.userID == Cloud.PlayerID && s.value > onlineHighScore) {
                    onlineHighScore = s.value;
                    // Equal to the stored online best means this run set it.
                    if (score == onlineHighScore) {
                        highScore = "NEW BEST";
                    } else {
                        highScore = "BEST: " + onlineHighScore;
                    }
                    break;
                }
            }

            // In case this cannot be displayed (in case that this player has never played online or their score is not on the global 20)
            if (String.IsNullOrEmpty(highScore)) {
                // Falls back to the local best when the player has no entry among the loaded
                // scores.
                highScore = "BEST: " + PlayerPrefsManager.GetHighScore();
            }

            // This will update the high score that is shown on the end game screen.
            highscoreText.text = highScore;

            // This will update the player's best score if the online high score overrides it.
            if (onlineHighScore > PlayerPrefsManager.GetHighScore()) {
                PlayerPrefsManager.SetHighScore(onlineHighScore);
            }
        });

    }

    /// <summary>
    /// Button handler: signs in interactively, and on success submits the score and loads the best.
    /// </summary>
    public void SubmitScore() {
        signInLoading.SetActive(true);
        Cloud.SignIn(true, delegate(bool success) {
            signInLoading.SetActive(false);
            if (success) {
                Leaderboards.HighScores.SubmitScore(score);
                GetGlobalHighScore();
                submitScoreButton.SetActive(false);
            } else {
                signInProblemDialog.SetActive(true);
                signInLoading.SetActive(true);
            }
        });
    }

    public void CloseSignInProblemDialog() {
        signInProblemDialog.SetActive(false);
        signInLoading.SetActive(false);
    }
}
