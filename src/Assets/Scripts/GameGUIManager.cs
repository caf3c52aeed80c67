/*
 * Draws the in-game overlay on each GUI pass while the game is not over. During play it shows a
 * column of image buttons at the right edge, and the quit image opens the options menu by setting
 * gameManager.displayMenu. The menu shows the current settings, two volume sliders, a tile
 * collision box slider, and Resume, Restart and Exit buttons. Logged-in players also get a bug
 * report panel, which the reportingBug flag switches in. Game state lives in GameManager, the
 * shared GameData settings and the scene's GameSpecific, each found lazily.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Storage.General;

public class GameGUIManager : MonoBehaviour {

    /// <summary>
    /// Loads its texture from Resources as soon as it is created, using a path relative to a
    /// Resources folder.
    /// </summary>
    public class ButtonInfo
    {
        public string name;
        public string texturePath;
        public Texture texture;

        public ButtonInfo(string name, string texturePath)
        {
            this.name = name;
            this.texturePath = texturePath;

            texture = (Texture)Resources.Load(texturePath);
        }
    }

    /// <summary>
    /// Found on first use and cached; OnGUI draws nothing while it is null.
    /// </summary>
    private GameManager _gameManager;
    public GameManager gameManager
    {
        get
        {
            if(_gameManager == null)
            {
                _gameManager = GameObject.FindObjectOfType<GameManager>();
            }

            return _gameManager;
        }
    }

    private GameSpecific _gameSpecific;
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

    private List<ButtonInfo> buttons = new List<ButtonInfo>();

    void Start()
    {
        // Each list index becomes a grid row, so the quit image sits in row 0.
        buttons.Add(new ButtonInfo("MainMenu", "Misc/Buttons/GUI_Button_Quit"));

        // Null entries are skipped when drawing, which leaves their row empty.
        buttons.Add(null);
    }

    /// <summary>
    /// Once true, the menu shows "Bug Submitted" in place of the report button.
    /// </summary>
    public bool bugReported = false;
    private bool reportingBug = false;
    private string bugMessage = string.Empty;

    void OnGUI()
    {
        if (gameManager != null)
        {
            if (gameManager.state != GameManager.State.Over)
            {
                if (gameManager.displayMenu == false)
                {
                    // Simple GUI interaction
                    DefaultGUISkin defaultGUISkin = new DefaultGUISkin(10, 1, 0.05f, 0.95f, 0.6666667f, 0.05f);
                    defaultGUISkin.rows = 10;

                    string button = string.Empty;

                    // TextureButton reports a press while the mouse is held, so displayMenu is set
                    // on the first pass of the press.
                    for (int index = 0; index < buttons.Count; index++)
                    {
                        ButtonInfo buttonInfo = buttons[index];

                        if (buttonInfo != null && defaultGUISkin.TextureButton(index, buttonInfo.texture))
                        {
                            button = buttonInfo.name;
                        }
                    }

                    if (button == "MainMenu")
                    {
                        gameManager.displayMenu = true;
                    }
                }
                else
                {
                    // Menu panel of 8 rows by 2 columns, 60% of the reference width, with 20% left
                    // on each side.
                    DefaultGUISkin defaultGUISkin = new DefaultGUISkin(8, 2, 0.6f, 0.2f, 0.9f, 0.05f);

                    defaultGUISkin.Label("", 0, 0, 8, 2);

                    defaultGUISkin.Label("", 0, 0, 8, 2);

                    GUIStyle topStyle = new GUIStyle(GUI.skin.textField);
                    topStyle.alignment = TextAnchor.MiddleCenter;

                    if (reportingBug == false)
                    {
                        // The stats text takes two rows and shows the board size as, for example,
                        // "5x5".
                        string stats = "Dictionary: " + GameData.currentLanguage.dictionaryName + "\nLanguage: " + GameData.currentLanguage.language + "\nSize: " + GameData.rapidWordSweeperServices.size + "x" + GameData.rapidWordSweeperServices.size +
                            "\nTime: " + GameData.rapidWordSweeperServices.time + "\nHot: " + GameData.rapidWordSweeperServices.hotTile + "\nCheat: " + GameData.rapidWordSweeperServices.cheatMode.ToString();

                        defaultGUISkin.Label("Options Menu", 0, 0, 1, -1);
                        defaultGUISkin.Label(stats, 1, 0, 2, -1);

                        if (defaultGUISkin.Button("Resume", 3, 0, 1, -1))
                        {
                            // Resume applies the collision box size chosen on the slider to every
                            // tile's BoxCollider, keeping a depth of 0.1.
                            foreach (TileScript tileScript in gameManager._tiles)
                            {
                                BoxCollider boxCollider = tileScript.gameObject.GetComponent<BoxCollider>();
                                boxCollider.size = new Vector3((float)GameData.rapidWordSweeperServices.collisionBoxSize, (float)GameData.rapidWordSweeperServices.collisionBoxSize, 0.1f);
                            }

                            gameManager.displayMenu = false;
                        }

                        // With a range of 0 to 1.1 and a thumb size of 0.1, the bar reaches 1.0,
                        // shown as 100%. The collision box slider likewise runs from 0.25 to 1.0
                        // and shows one decimal.
                        gameSpecific.audioVolume = defaultGUISkin.HorizontalScrollbarWithText("Sound Effects Volume", (float)gameSpecific.audioVolume, 0.1f, 0, 1.1f, 4, 0);
                        gameSpecific.musicVolume = defaultGUISkin.HorizontalScrollbarWithText("Music Volume", (float)gameSpecific.musicVolume, 0.1f, 0, 1.1f, 4, 1);
                        GameData.rapidWordSweeperServices.collisionBoxSize = defaultGUISkin.HorizontalScrollbarWithText("Tile Collision Box Size:", (float)GameData.rapidWordSweeperServices.collisionBoxSize, 0.1f, 0.25f, 1.1f, 5, 0);

                        // Bug reporting is offered only when a passcode is stored.
                        if (GameData.userLocalServices.passcode.Length > 0)
                        {
                            if (!bugReported)
                            {
                                if (defaultGUISkin.Button("Report Bug or leave feedback", 5, 1, 1, 1))
                                {
                                    reportingBug = true;
                                }
                            }
                            else
                            {
                                defaultGUISkin.Label("Bug Submitted", 5, 1, 1, 1);
                            }
                        }
                        else
                        {
                            defaultGUISkin.Label("Login to report bugs", 5, 1, 1, 1);
                        }

                        if (defaultGUISkin.Button("Restart", 6, 0, 1, 1))
                        {
                            gameManager.Restart(false);

                            gameManager.displayMenu = false;
                        }

                        if (defaultGUISkin.Button("Exit Game", 7, 0, 1, -1))
                        {
                            gameManager.Restart(true);

                            gameManager.displayMenu = false;
                        }
                    }
                    else
                    {
                        // The bug panel uses 5 rows. Columns switch to 4 only for the label and
                        // the text area, then back to 1 so the buttons span the panel.
                        defaultGUISkin.rows = 5;

                        defaultGUISkin.Label("Report Bug", 0, 0, 1, -1);

                        if (bugReported == false)
                        {
                            defaultGUISkin.columns = 4;
                            defaultGUISkin.Label("Bug\nDetails", 1, 0, 2, 1);
                            bugMessage = defaultGUISkin.TextArea(bugMessage, 1, 1, 2, 3);
                            defaultGUISkin.columns = 1;

                            if (defaultGUISkin.Button("Report Bug", 3, 0, 1, 1))
                            {
                                // No debug details are attached, only the typed message.
                                gameSpecific.ReportBug(bugMessage, new List<BugReport.DebugInfo>());

                                bugReported = true;
                            }
                        }
                        else
                        {
                            // After a submit, the next pass leaves the panel and returns to the
                            // menu, where "Bug Submitted" is shown.
                            reportingBug = false;
                        }

                        if (defaultGUISkin.Button("Return", 4, 0, 1, 1))
                        {
                            reportingBug = false;
                        }
                    }
                }
            }
        }
    }
}
