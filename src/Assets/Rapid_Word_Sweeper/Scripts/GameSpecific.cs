/*
 * Supplies the Rapid Word Sweeper values and server traffic that the overrides of the Common base
 * return: ad unit and sound identifiers, the game name, a cropped screenshot, and the passcode
 * check requests and replies. It also draws the high-score table. DisplayHighScores runs on each
 * GUI pass and asks SubmitHighScore for the "Best" list when no request is held. It then reads the
 * shared highScoreMessage field until that WebService's coroutine reports it has finished. Login
 * replies feed the owned-item store that ItemOwned reads, and GameManagerStart builds the error
 * context from the current GameData settings.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Storage.General;
using Assets.Storage.RapidWordSweeper;
using static Assets.Storage.RapidWordSweeper.Data;

public class GameSpecific: Common
{
    protected override string MY_BANNERS_AD_UNIT_ID()
    {
        return "ca-app-pub-0000000000000000/0000000000"; // My AD
    }

    protected override string MY_INTERSTISIALS_AD_UNIT_ID()
    {
        return "ca-app-pub-0000000000000000/1111111111"; // My AD
    }

    protected override string defaultAudioVolumeSound()
    {
        return "Sounds/Swoosh1";
    }

    /// <summary>
    /// Cleared, together with highScoreMessage, by the Return button in DisplayHighScores.
    /// </summary>
    public bool DisplayHighScoresFlag = false;
    
    public override IEnumerator CreateScreenShot()
    {
        // Waiting for the end of the frame lets ReadPixels copy the finished frame rather than a
        // partly drawn one.
        yield return new WaitForEndOfFrame();

        int screenWidth = Screen.width;
        int screenHeight = Screen.height;

        // Releases the previous capture first, because a Texture2D is not freed by garbage
        // collection alone, so each call would otherwise leave one behind.
        if (FacebookScreenshot != null)
        {
            Destroy(FacebookScreenshot);
            FacebookScreenshot = null;
        }

        // Crops the middle third horizontally, from 3/8 of the height up to the top edge, since
        // ReadPixels counts y from the bottom. On a 1920x1080 screen this reads x 640–1280 and y
        // 405–1080, a 640x675 image.
        int left = screenWidth / 3;
        int width = screenWidth / 3;
        int bottom = screenHeight * 3 / 8;
        int height = screenHeight * 5 / 8;

        FacebookScreenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
        FacebookScreenshot.ReadPixels(new Rect(left, bottom, width, height), 0, 0);
        // Apply uploads the read pixels to the GPU copy of the texture.
        FacebookScreenshot.Apply();
    }

    public override string GetGameService()
    {
        return LocalServices.gameName;
    }

    public override string GetGameName()
    {
        return "Rapid Word Sweeper";
    }

    /// <summary>
    /// Called on each GUI pass. A call with no request held starts a "Best" query, later calls show
    /// that request's state, and the result-type buttons replace the request. The layout is 12 rows
    /// by 8 columns: records fill rows 0–9 (rank, name across five columns, score across two), the
    /// filter buttons sit on row 10 and Return spans row 11.
    /// </summary>
    public void DisplayHighScores(DefaultGUISkin gui, string dictionaryName, string language, CheatMode cheatMode, bool hotTile, int size, int time)
    {
        gui.rows = 12;
        gui.columns = 8;

        if (highScoreMessage == null)
        {
            SubmitHighScore("Best", dictionaryName, language, cheatMode, hotTile, size, time);
        }
        else
        {
            if (!highScoreMessage.finished)
            {
                gui.Label("Downloading", 0, 0, 10, -1);
            }
            else
            {
                if (!highScoreMessage.success)
                {
                    gui.Label("Failed to download", 0, 0, 10, -1);
                }
                else
                {
                    // Parsed only after the request finished successfully, and parsed again on
                    // every pass while the table is shown.
                    JsonData records = new JsonData(JsonType.Array);
                    GetRecordDataReturnType getRecordDataReturn = JsonMapper.ToObject<GetRecordDataReturnType>(highScoreMessage.returnMessage.data, records);

                    for (int i = 0; i < getRecordDataReturn.recordDatas.Count; i++)
                    {
                        // Ranks are 1-based, so the third record shows "3".
                        gui.Label((i + 1).ToString(), i, 0, 1, 1);

                        if (getRecordDataReturn.recordDatas[i].Username == GameData.userLocalServices.guestName || getRecordDataReturn.recordDatas[i].Username == GameData.userLocalServices.username)
                        {
                            gui.Label(getRecordDataReturn.recordDatas[i].Username, i, 1, 1, 5);
                        }
                        else
                        {
                            gui.Label(getRecordDataReturn.recordDatas[i].Username, i, 1, 1, 5);
                        }

                        gui.Label(getRecordDataReturn.recordDatas[i].Score.ToString(), i, 6, 1, 2);
                    }
                }
            }
        }

        if (gui.Button("All", 10, 0, 1, 2))
        {
            SubmitHighScore("All", dictionaryName, language, cheatMode, hotTile, size, time);
        }

        if (gui.Button("Best", 10, 2, 1, 2))
        {
            SubmitHighScore("Best", dictionaryName, language, cheatMode, hotTile, size, time);
        }

        if (gui.Button("Average", 10, 4, 1, 2))
        {
            SubmitHighScore("Average", dictionaryName, language, cheatMode, hotTile, size, time);
        }

        if (gui.Button("Personal", 10, 6, 1, 2))
        {
            SubmitHighScore("Personal", dictionaryName, language, cheatMode, hotTile, size, time);
        }

        // Clearing highScoreMessage makes the next display start a fresh "Best" request.
        if (gui.Button("Return", 11, 0, 1, -1))
        {
			highScoreMessage = null;
            DisplayHighScoresFlag = false;
        }
    }

	/// <summary>
	/// Replaces highScoreMessage with a new request and starts sending it, so the table shows
	/// "Downloading" until the coroutine finishes. An earlier request still in flight is no longer
	/// read.
	/// </summary>
	public void SubmitHighScore(string resulttype, string dictionaryName, string language, CheatMode cheatMode, bool hotTile, int size, int time)
	{
		GetRecordData highScoreData = new GetRecordData ();

		highScoreData.passcode = GameData.userLocalServices.passcode;
		highScoreData.guestPasscode = Common.currentGuestPasscode;

		highScoreData.ResultType = resulttype;
		highScoreData.CheatMode = cheatMode.ToString ();
		highScoreData.Hot = hotTile;
		highScoreData.Size = size;
		highScoreData.Time = time;
		// Asks for the first ten records, which fit rows 0–9 above the button row.
		highScoreData.StartID = 0;
		highScoreData.Count = 10;
		highScoreData.dictionary = dictionaryName;
		highScoreData.language = language;

		highScoreMessage = new WebService ();
		highScoreMessage.message.service = LocalServices.gameName;
		highScoreMessage.message.messageType = "getrecorddata";
		highScoreMessage.message.jsonMessage = JsonMapper.ToJson (highScoreData);
		
		StartCoroutine (highScoreMessage.Send ());
	}

    /// <summary>
    /// Builds the login check but does not send it. The request carries the email, passcode, build
    /// version and whether stats are wanted.
    /// </summary>
    protected override WebService GetCheckPasscodeMessage(bool includeStats)
    {
        CheckPasscodeMessageType checkPasscodeMessageType = new CheckPasscodeMessageType(GameData.userLocalServices.email, GameData.userLocalServices.passcode, BuildInfo.version, includeStats);

        WebService message = new WebService();

        message.message.service = GetGameService();
        message.message.messageType = "passcodecheck";
        message.message.jsonMessage = JsonMapper.ToJson(checkPasscodeMessageType);

        return message;
    }

    /// <summary>
    /// Copies the reply's account flags and username into the out parameters and stores the owned
    /// items, which ItemOwned then reads.
    /// </summary>
    protected override void ProcessCheckPasscodeMessage(WebService checkPasscodeMessage, out bool betatester, out bool admin, out bool activated, out string username)
    {
        JsonData jsonData = new JsonData(JsonType.Array);
        CheckPasscodeReturnMessageType checkPasscodeReturnMessageType = JsonMapper.ToObject<CheckPasscodeReturnMessageType>(checkPasscodeMessage.returnMessage.data, jsonData);

        activated = checkPasscodeReturnMessageType.activated;
        betatester = checkPasscodeReturnMessageType.betatester;
        admin = checkPasscodeReturnMessageType.admin;
        username = checkPasscodeReturnMessageType.username;

        GameData.rapidWordSweeperServices.SetOwnedItems(checkPasscodeReturnMessageType.ownedItems);
    }

    /// <summary>
    /// Same shape as the passcode check, but it identifies the player by guest name and the shared
    /// current guest passcode.
    /// </summary>
    protected override WebService GetCheckGuestPasscodeMessage(bool includeStats)
    {
        CheckGuestPasscodeMessageType checkPasscodeMessageType = new CheckGuestPasscodeMessageType(GameData.userLocalServices.guestName, currentGuestPasscode, BuildInfo.version, includeStats);

        WebService message = new WebService();

        message.message.service = GetGameService();
        message.message.messageType = "guestpasscodecheck";
        message.message.jsonMessage = JsonMapper.ToJson(checkPasscodeMessageType);

        return message;
    }

    protected override void ProcessCheckGuestPasscodeMessage(WebService checkPasscodeMessage)
    {
        JsonData jsonData = new JsonData(JsonType.Array);
        CheckGuestPasscodeReturnMessageType checkPasscodeReturnMessageType = JsonMapper.ToObject<CheckGuestPasscodeReturnMessageType>(checkPasscodeMessage.returnMessage.data, jsonData);
    }

    /// <summary>
    /// Answers from the items stored by ProcessCheckPasscodeMessage.
    /// </summary>
    public override bool ItemOwned(string name)
    {
        return GameData.rapidWordSweeperServices.ItemOwned(name);
    }

    protected override string GetMarketAndroidBase64EncodedPublicKey()
    {
        return "YOUR_BASE64_ENCODED_PUBLIC_KEY";
    }

    /// <summary>
    /// Runs the base start first, then records the current settings as the error context, joined by
    /// " - " in the order dictionary, language, cheat mode, hot tile, size, time.
    /// </summary>
    public override void GameManagerStart()
    {
        base.GameManagerStart();

        errorContext = GameData.currentLanguage.dictionaryName + " - " + GameData.currentLanguage.language + " - " + GameData.rapidWordSweeperServices.cheatMode + " - " + GameData.rapidWordSweeperServices.hotTile + " - " + GameData.rapidWordSweeperServices.size + " - " + GameData.rapidWordSweeperServices.time;
    }
}
