/*
 * Runs the score report shown after a game, forwarding Start and Update to GameSpecific. OnGUI
 * shows GameSpecific's Facebook posting view while its flag is set. Otherwise it shows
 * GameData.currentGame's score, its found words one per line and its info message, with buttons to
 * play again, return to the main menu or set that flag.
 */
using UnityEngine;

public class ReportScoreGUIManager : MonoBehaviour {

    private GameSpecific _gameSpecific;
    /// <summary>
    /// Same cached lookup as in the main menu: a destroyed GameSpecific compares equal to null and
    /// is found again.
    /// </summary>
    private GameSpecific gameSpecific
    {
        get
        {
            if (_gameSpecific == null)
            {
                _gameSpecific = GameObject.FindObjectOfType<GameSpecific>();
            }

            return _gameSpecific;
        }
    }

    void Start()
    {
        gameSpecific.ReportScoreStart();
    }

    void Update()
    {
        gameSpecific.ReportScoreUpdate();
    }

    void OnGUI()
    {
        DefaultGUISkin defaultGUISkin = new DefaultGUISkin(8, 2, 0.6f, 0.2f, 0.9f, 0.05f);

        if (gameSpecific.SubmitScreenshotToFacebookFlag)
        {
            gameSpecific.SubmitScreenshotToFacebook(defaultGUISkin, "I scored " + GameData.currentGame.score + " in Rapid Word Sweeper!");
        }
        else
        {
            defaultGUISkin.Label("Score: " + GameData.currentGame.score, 0, 0, 1, -1);
            defaultGUISkin.Label("Words:\n" + string.Join("\n", GameData.currentGame.words), 1, 0, 5, 1);
            defaultGUISkin.Label(GameData.currentGame.generalInfoMessage, 1, 1, 5, 1);

            if (defaultGUISkin.Button("Play Again", 6, 0, 1, 1))
            {
                gameSpecific.LoadLevel("Game");
            }

            if (defaultGUISkin.Button("Main Menu", 6, 1, 1, 1))
            {
                gameSpecific.LoadLevel("MainMenu");
            }

            if (defaultGUISkin.Button("Post to Facebook", 7, 0, 1, -1))
            {
                gameSpecific.SubmitScreenshotToFacebookFlag = true;
            }
        }
    }
}
