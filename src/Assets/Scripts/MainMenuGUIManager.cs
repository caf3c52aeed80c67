/*
 * Runs the main menu scene. Start fills the shared language list from the Languages text assets
 * once, then hands off to GameSpecific, and Update is forwarded to it as well. OnGUI draws one
 * view per frame: the market, account or high scores view when GameSpecific's flag for it is set,
 * checked in that order. Otherwise it draws the menu, whose buttons set those flags, step the
 * dictionary and cheat mode, and edit size, time and hot tile directly in
 * GameData.rapidWordSweeperServices. Play loads the chosen words and switches to the Game scene.
 */
using UnityEngine;
using Assets.Storage.RapidWordSweeper;

public class MainMenuGUIManager : MonoBehaviour {

    private GameSpecific _gameSpecific;
    /// <summary>
    /// Cached after the first lookup. The null test also holds for a destroyed GameSpecific,
    /// because UnityEngine objects compare equal to null once destroyed, so a new one is looked up.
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

    private int languageIndex = 0;

    void Start()
    {
        // Skipped when the list already has entries, so returning to the menu does not load every
        // language a second time.
        if (GameData.languageLists.Count == 0)
        {
            foreach (TextAsset textAsset in Resources.LoadAll<TextAsset>("Languages"))
            {
                GameData.languageLists.Add(LanguageList.LoadFast(textAsset.text));
            }
        }

        gameSpecific.MainMenuStart();
    }

    void Update()
    {
        gameSpecific.MainMenuUpdate();
    }

    void OnGUI()
    {
        DefaultGUISkin defaultGUISkin = new DefaultGUISkin(8, 2, 0.6f, 0.2f, 0.9f, 0.05f);
        LanguageList language = GameData.languageLists[languageIndex];
        LocalServices options = GameData.rapidWordSweeperServices;

        if (gameSpecific.MarketDisplayFlag)
        {
            gameSpecific.MarketDisplay(defaultGUISkin);
        }
        else if (gameSpecific.AccountDisplayMenuFlag)
        {
            gameSpecific.AccountDisplayMenu(defaultGUISkin);
        }
        else if (gameSpecific.DisplayHighScoresFlag)
        {
            gameSpecific.DisplayHighScores(defaultGUISkin, language.dictionaryName, language.language, options.cheatMode, options.hotTile, options.size, options.time);
        }
        else
        {
            defaultGUISkin.Label("Rapid Word Sweeper", 0, 0, 1, -1);

            if (defaultGUISkin.Button("Play", 1, 0, 1, -1))
            {
                GameData.currentLanguage = language.LoadWords();
                gameSpecific.LoadLevel("Game");
            }

            if (defaultGUISkin.Button("Dictionary: " + language.language + " " + language.dictionaryName, 2, 0, 1, 1))
            {
                // Wraps round: with three lists, index 2 gives (2 + 1) % 3 = 0.
                languageIndex = (languageIndex + 1) % GameData.languageLists.Count;
            }

            if (defaultGUISkin.Button("Cheat Mode: " + options.cheatMode, 2, 1, 1, 1))
            {
                options.cheatMode = (Data.CheatMode)(((int)options.cheatMode + 1) % 3);
            }

            options.size = (int)defaultGUISkin.HorizontalScrollbarWithText("Board Size", options.size, 1, 3, 9, 3, 0, 1, -1);
            options.time = (int)defaultGUISkin.HorizontalScrollbarWithText("Game Time", options.time, 10, 0, 310, 4, 0, 1, -1);
            options.hotTile = defaultGUISkin.Toggle(options.hotTile, "Hot Tile: On", "Hot Tile: Off", 5, 0, 1, -1);

            if (defaultGUISkin.Button("Account", 6, 0, 1, 1))
            {
                gameSpecific.AccountDisplayMenuFlag = true;
            }

            if (defaultGUISkin.Button("Market", 6, 1, 1, 1))
            {
                gameSpecific.MarketDisplayFlag = true;
            }

            if (defaultGUISkin.Button("High Scores", 7, 0, 1, -1))
            {
                gameSpecific.DisplayHighScoresFlag = true;
            }
        }
    }
}
