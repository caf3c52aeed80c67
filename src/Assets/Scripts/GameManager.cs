/*
 * Runs a timed word-search round on a square letter grid and, alongside it, builds hint lists of
 * words the board can form. GameManager creates the tiles and turns mouse drags over adjacent
 * tiles into a current word. Each frame it steps a state machine: Normal collects input, Checking
 * waits for HintManager to judge the word, and Over submits the score and then restarts or loads
 * the report scene. Every change of the selection reaches HintManager as a Board snapshot.
 * HintManager searches a loaded sorted word list or asks a web service, then sets currentWordValid
 * and currentWordChecked, which GameManager polls; game time advances only while the state is
 * Normal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Storage.General;
using Assets.Storage.RapidWordSweeper;
using LitJson;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	private GameSpecific _gameSpecific;
	/// <summary>
	/// Found with FindObjectOfType and cached once found; while none exists, each access searches
	/// again and returns null.
	/// </summary>
	private GameSpecific gameSpecific
	{
		get 
		{
			if(_gameSpecific == null)
			{
				_gameSpecific = FindObjectOfType(typeof(GameSpecific)) as GameSpecific;
			}
	
			return _gameSpecific;
		}
	}
	
	public enum State
	{
		Normal,
		Checking,
		Paused,
		Menu,
		Over
	}
	
	/// <summary>
	/// Backing field of the state property; assigning it directly skips the time bookkeeping done
	/// in the setter.
	/// </summary>
	public State _state = State.Normal;
	
	/// <summary>
	/// Time.time of the last real state change; Checking measures its one-second limit from it.
	/// </summary>
	public float stateChangeTime;
	private float latestScoreTime;
	/// <summary>
	/// Time.time at which the current Normal stretch began.
	/// </summary>
	private float _startTime;
	/// <summary>
	/// Sum of the Normal stretches already finished, in seconds.
	/// </summary>
	private float _totalTime;
	/// <summary>
	/// Game-time limit in seconds: the configured time plus bonus time earned by long words.
	/// </summary>
	private float maxTime;
	private GUIText _displayMessageText;

	/// <summary>
	/// Time.time when the state last left Normal; the Over countdown counts from it.
	/// </summary>
	public float stopTime;
		
	private string _word = string.Empty;
	/// <summary>
	/// Last tile added to the word; a drag extends only to tiles next to it, and null means the
	/// next hit starts a new word.
	/// </summary>
	private TileScript previousTile;

	public bool demoMode = false;

	public float BoardLeft;
	public float BoardWidth;
	public float BoardBottom;
	public float BoardHeight;

	public int rows;
	public int columns;

	public bool displayMenu;
	public bool mouseDown;
	public string langauge;
	public Vector3 mousePosition;
	public Vector3 _screenMin;
	public Vector3 _screenMax;
	public bool restart;
	private float lastMusicCheck;

	public List<TileScript> _tiles = new List<TileScript>();

	/// <summary>
	/// The HUD accessors below find their objects by name on every access, so each needs a scene
	/// object with exactly that name.
	/// </summary>
	private GUIText currentWordText
	{
		get
		{
			return GameObject.Find("CurrentWord").GetComponent<GUIText>();
		}
	}

	private GUIText latestScoreText
	{
		get
		{
			return GameObject.Find("LatestScore").GetComponent<GUIText>();
		}
	}

	private GUIText currentWordsText
	{
		get
		{
			return GameObject.Find("CurrentWords").GetComponent<GUIText>();
		}
	}

	private GUITexture leftSide
	{
		get
		{
			return GameObject.Find("LeftSide").GetComponent<GUITexture>();
		}
	}

	private GUITexture rightSide
	{
		get
		{
			return GameObject.Find("RightSide").GetComponent<GUITexture>();
		}
	}

	private GUITexture edgeFlash
	{
		get
		{
			return GameObject.Find("EdgeFlash").GetComponent<GUITexture>();
		}
	}

	private GameObject background
	{
		get
		{
			return GameObject.Find("Background").gameObject;
		}
	}

	/// <summary>
	/// Zero outside Normal, so anything scaled by it freezes while paused, checking, in the menu or
	/// over.
	/// </summary>
	public float deltaTime
	{
		get
		{
			if(state != State.Normal)
			{
				return 0f;
			}
			return Time.smoothDeltaTime;
		}
	}

	/// <summary>
	/// Counts only Normal stretches: the finished ones in _totalTime plus, while Normal, the
	/// running one; 20 s Normal, 3 s Checking, then 5 s Normal gives 25.
	/// </summary>
	public float totalTime
	{
		get
		{
			if(state == State.Normal)
			{
				return _totalTime + (Time.time - _startTime);
			}
			return _totalTime;
		}
	}

	private GUIText timeText
	{
		get
		{
			return GameObject.Find("Time").GetComponent<GUIText>();
		}
	}

	private GUIText scoreText
	{
		get
		{
			return GameObject.Find("Score").GetComponent<GUIText>();
		}
	}

	/// <summary>
	/// Unlike the other HUD getters, this one caches the component after the first lookup.
	/// </summary>
	public GUIText displayMessageText
	{
		get
		{
			if(_displayMessageText == null)
			{
				_displayMessageText = GameObject.Find("DisplayMessage").GetComponent<GUIText>();
			}
			return _displayMessageText;
		}
	}

	private HintManager hintManager
	{
		get
		{
			return FindObjectOfType<HintManager>();
		}
	}
	

	public State state
	{
		get
		{
			return _state;	
		}
		// Leaving Normal folds the running stretch into _totalTime and stamps stopTime; entering
		// Normal restarts _startTime. Assigning the current value does nothing, so stateChangeTime
		// is not refreshed.
		set
		{
			if(_state != value)
			{
				if(value == State.Normal)
				{
					Debug.Log("Stopped for: " + (Time.time - stopTime).ToString("0.000"));
					_startTime = Time.time;
				}
				if(_state == State.Normal)
				{
					_totalTime += Time.time - _startTime;
					stopTime = Time.time;
				}
				_state = value;
				Debug.Log(_state);
				stateChangeTime = Time.time;
			}
		}
	}
	/// <summary>
	/// Records a valid word and scores its length squared, doubled when any selected tile is hot,
	/// so it must run before the selection is cleared. Words of five or more letters also add
	/// score/100 seconds: a five-letter word gives 25 points (50 with a hot tile) and 0.25 s.
	/// </summary>
	private void addCorrectWord(string word)
	{
		GameData.currentGame.words.Add(word);
		var wordstext = currentWordsText;
		wordstext.text = wordstext.text + word + "\n";
		var points = word.Length;

		var extra = 1;

		foreach(TileScript ti in _tiles)
		{
			if(ti.selected && ti.hot)
			{
				extra = 2;
			}
		}

		var score = points * points;
		this.score += score * extra; //Extra points for Hot letters

		if(points >= 5) //Bonus time for words larger or equal to 5 letters
		{
			// Bonus time uses the undoubled score, so a hot tile doubles points but not time.
			var bonusTime = (float)score / 100;
			GameData.currentGame.bonusTime += bonusTime; 
			maxTime += bonusTime;

			latestScoreText.text = "+" + (score * extra).ToString() +"\n+" +bonusTime.ToString("0.00");
		}
		else
		{
			latestScoreText.text = "+" + (score * extra).ToString();
		}
		
		latestScoreText.enabled = true;
		// Stamped in game time, so the popup's two-second display pauses along with the clock.
		latestScoreTime = totalTime;
	}

	/// <summary>
	/// The score is kept in GameData.currentGame; setting it also refreshes the score label.
	/// </summary>
	public int score
	{
		get
		{
			return GameData.currentGame.score;
		}
		set
		{
			GameData.currentGame.score = value;
			scoreText.text = "Score: " + GameData.currentGame.score.ToString();
		}
	}

	public string currentWord
	{
		get
		{
			return _word;
		}	
		set
		{
			_word = value;
			var wordtext = currentWordText;
			wordtext.text = "Current word:\n" + _word;
		}
	}

	/// <summary>
	/// Marks the tile selected, appends its letter and sends the new board to HintManager, which
	/// resets its verdict flags, so every extension is judged afresh.
	/// </summary>
	void AddTile(TileScript tile)
	{
		previousTile = tile;
		tile.selected = true;
		currentWord += tile.character;
		UpdateHintManager(tile._x, tile._y);
	}

	/// <summary>
	/// Snapshots every tile's letter and selection into a Board laid out by the tiles' _x/_y, with
	/// the given cell as the path's last cell.
	/// </summary>
	void UpdateHintManager(int x, int y)
	{
		HintManager.Board b = new HintManager.Board(currentWord, rows, columns, x, y);
		foreach(TileScript t in _tiles)
		{
			b.setBP(t._x, t._y, new HintManager.BoardPiece(t.character, t.selected));
		}
		hintManager.CurrentBoard(b);
	}

	/// <summary>
	/// Shows log messages containing "PlayAds" in the message text; it acts only if registered as a
	/// log handler.
	/// </summary>
	void MyCallback(string condition, string stacktrace, LogType type)
	{
		if(condition.Contains("PlayAds"))
		{
			displayMessageText.text = type + " " + condition;
		}
	}

	/// <summary>
	/// Lets GameSpecific run its start step, sizes the board from the camera's view of the screen,
	/// stretches the background and starts the first round.
	/// </summary>
	public void Start()
	{	
		gameSpecific.GameManagerStart();


		//Calculate Board Size
		_screenMin = Camera.main.ScreenPointToRay(new Vector3(0, 0, 0)).origin;
		_screenMax = Camera.main.ScreenPointToRay(new Vector3(Screen.width, Screen.height, 0)).origin;

		var ScreenWidth = _screenMax.x - _screenMin.x;
		var ScreenHeight = _screenMax.y - _screenMin.y;

		// The board takes the middle half horizontally and 80% vertically with a 10% margin below:
		// for a 16×10 view from (0,0), left 4, width 8, bottom 1, height 8.
		BoardWidth = ScreenWidth / 2;
		BoardHeight = ScreenHeight * 4 / 5;
		
		BoardLeft = _screenMin.x + ScreenWidth / 4;
		BoardBottom = _screenMin.y + ScreenHeight / 10;
		

		Debug.Log("MinX: " + _screenMin.x + " MinY: " + _screenMin.y + " Width: " + ScreenWidth + " Height: " + ScreenHeight);
		Debug.Log("Left: " + BoardLeft + " Width: " + BoardWidth + " Bottom: " + BoardBottom + " Height: " + BoardHeight);
		// Background is 1% larger than the view so no edge shows, and sits at z 10 behind the
		// tiles.
		background.transform.localScale = new Vector3(ScreenWidth * 1.01f, ScreenHeight * 1.01f, 0.1f);
		background.transform.position = new Vector3 (_screenMin.x + ScreenWidth / 2, _screenMin.y + ScreenHeight / 2, 10);

		RestartGame();
	}

	/// <summary>
	/// Clears the word and gives HintManager a board with no last cell (-1,-1); newBoard true also
	/// discards its cached hints, which is needed once letters have changed.
	/// </summary>
	public void ResetWord(bool newBoard)
	{
		currentWord = string.Empty;
		var b = new HintManager.Board(currentWord, rows, columns, -1, -1);
		foreach(TileScript t in _tiles)
		{
			b.setBP(t._x, t._y, new HintManager.BoardPiece(t.character, t.selected));
		}
		hintManager.ResetCurrentBoard(b, newBoard);
		previousTile = null;
	}

	/// <summary>
	/// Ends the round and submits the score; while a restart is pending, further calls do nothing.
	/// With quit false, Update restarts the round after submission instead of opening the report.
	/// </summary>
	public void Restart(bool quit)
	{
		if(restart == false)
		{
			state = GameManager.State.Over;
			SubmitScores();

			if(!quit)
			{
				restart = true;
			}
		}
	}

	/// <summary>
	/// Resets a round: picks a background, reloads time and grid size from settings, rebuilds every
	/// tile, optionally adds a hot tile, resets hints and picks a music track.
	/// </summary>
	public void RestartGame()
	{
		// The integer Range excludes its upper bound, so backgrounds 1 to 8 are used.
		var RandomBackground = UnityEngine.Random.Range(1, 9);
		var NameBackground = "Background/GameBackground" + RandomBackground;
		
		Texture background = Resources.Load<Texture>(NameBackground);
		if(background != null)
		{
			this.background.renderer.material.mainTexture = background;
		}
			
		displayMessageText.text = string.Empty;
		mouseDown = false;

		//Get the max time in seconds for the game.
		maxTime = GameData.rapidWordSweeperServices.time;
		langauge = "english";
		//Restart game score.
		score = 0;
		//Create new local game intance.
		GameData.currentGame = new Assets.Storage.RapidWordSweeper.GameInfo();
		currentWordsText.text = string.Empty;
		
		restart = false;
		// Setting Normal before overwriting _startTime and _totalTime replaces whatever the setter
		// computed with a fresh zero clock.
		state = State.Normal;
		_startTime = Time.time;
		_totalTime = 0;
		// The grid is always square: rows and columns both take the configured size.
		rows = GameData.rapidWordSweeperServices.size;
		columns = GameData.rapidWordSweeperServices.size;

		// Old tiles are destroyed before the list is cleared and refilled row by row.
		foreach(TileScript t in _tiles)
		{
			Destroy(t.gameObject);
		}

		_tiles.Clear();
		for(int y = 0; y < rows; y++)
		{
			for(int x = 0; x < columns; x++)
			{
				CreateRandomTile(x,y);
			}
		}

		//Create a hot tile if optioned
		if(GameData.rapidWordSweeperServices.hotTile)
		{
			CreateHot();
		}

		// ResetWord(true) comes after the hint manager's restart so the hint cache is emptied for
		// the new letters.
		hintManager.RestartGame(langauge);
		ResetWord(true);

		var musics = new List<AudioClip>();
		musics.AddRange(Resources.LoadAll<AudioClip>("Music"));
		if(musics.Count > 0)
		{
			// Drops clips shorter than 30 seconds and the named track; i-- keeps the index on the
			// element that shifted into the removed slot.
			for(var i = 0; i < musics.Count; i++)
			{
				if(musics[i].length < 30)
				{
					musics.RemoveAt(i);
					i--;
				}
				else
				if(musics[i].name == "Perspectives_C")
				{
					musics.RemoveAt(i);
					i--;
				}
			}
			Debug.Log("MP3s detected: " + musics.Count);
			var randomMusic = UnityEngine.Random.Range(0, musics.Count);
			musicName = "Music/" + musics[randomMusic].name;
		}

		edgeFlash.enabled = false;

	}

	/// <summary>
	/// Resource path of the track to play; RestartGame replaces it with a random qualifying clip
	/// from Music.
	/// </summary>
	public string musicName = "Music/Eternal Hope_C";


	/// <summary>
	/// Appends a tile for the cell with a letter the current language draws from a uniform number
	/// in [0,1].
	/// </summary>
	public void CreateRandomTile(int x, int y)
	{
		_tiles.Add(TileScript.Create(this, x, y, GameData.currentLanguage.GetRandomCharacter(UnityEngine.Random.Range(0f, 1f))));
	}

	/// <summary>
	/// Marks one random tile hot, but only when no tile is hot already, so repeated calls keep a
	/// single hot tile.
	/// </summary>
	private void CreateHot()
	{
		bool needHot = false;
		
		foreach(TileScript t in _tiles)
		{
			if(t.hot == true)
			{
				needHot = true;	
			}
		}
		
		if(!needHot)
		{
			int i = UnityEngine.Random.Range(0, _tiles.Count);
			_tiles[i].hot = true;
		}
	}

	/// <summary>
	/// Sends the result as a JSON "submitscore" message in a coroutine; Update polls
	/// _submitScoreMessage for the reply. timePlayed reads _totalTime, which the change to Over has
	/// already brought up to date.
	/// </summary>
	public void SubmitScores()
	{
		Debug.Log("Submitting scores.");

		var message = new SubmitScoreMessageType();
		message.language = GameData.currentLanguage.language;
		message.dictionary = GameData.currentLanguage.dictionaryName;
		message.passcode = GameData.userLocalServices.passcode;
		message.guestPasscode = Common.currentGuestPasscode;
		message.cheatmode = GameData.rapidWordSweeperServices.cheatMode.ToString();

		message.score = score;
		message.size = GameData.rapidWordSweeperServices.size;
		message.hot = GameData.rapidWordSweeperServices.hotTile;
		message.time = GameData.rapidWordSweeperServices.time;
		message.timePlayed = _totalTime;
		message.words = GameData.currentGame.words;

		_submitScoreMessage = new WebService();
		_submitScoreMessage.message.service = LocalServices.gameName;
		_submitScoreMessage.message.messageType = "submitscore";

		_submitScoreMessage.message.jsonMessage = JsonMapper.ToJson(message);
		
		StartCoroutine(_submitScoreMessage.Send());
	}
	private WebService _submitScoreMessage;

	private WebService _submitBugReportMessage;

	/// <summary>
	/// Each frame: GameSpecific's update, a return to the main menu when no languages are loaded, a
	/// once-a-second music check, the score reply, then the time limit and the Checking or Normal
	/// logic.
	/// </summary>
	private void Update()
	{
		gameSpecific.GameManagerUpdate();


		if(GameData.languageLists.Count == 0)
		{
			LoadLevel("MainMenu", 0);
		}

		// Checked once a second; starts the track whenever GameSpecific reports no music playing,
		// except in demo mode.
		if(Time.time > lastMusicCheck + 1)
		{
			if(!demoMode && gameSpecific != null)
			{
				if(gameSpecific.MusicAudios == 0)
				{	
					gameSpecific.PlayMusic(musicName, new Vector3(0,0,0));

				}
			}
			lastMusicCheck = Time.time;
		}

		// processed makes the reply be handled once; on success it builds the summary text for the
		// report scene, and a pending restart reloads the Game scene.
		if(_submitScoreMessage != null && _submitScoreMessage.finished == true && _submitScoreMessage.processed == false)
		{
			Debug.Log("Scores reported.");
			_submitScoreMessage.processed = true;
			if(_submitScoreMessage.success == true)
			{
				var activeMessage = new JsonData(JsonType.Array);
				var submitscore = JsonMapper.ToObject<SubmitScoreMessageReturnType>(_submitScoreMessage.returnMessage.data, activeMessage);

				GameData.currentGame.generalInfoMessage =
					"Game Percentile: " + (submitscore.percentile * 100).ToString("0.0") + "% (" + 
					submitscore.place +"/"+ submitscore.total + ")" +
					"\n\nPersonal Average: " + submitscore.personalAverage +
					"\n\nPersonal Record Percentile: " + (submitscore.personalBestPercentile * 100).ToString("0.0") + "% (" +
						submitscore.personalBestPlace + "/" + submitscore.personalBestTotal + ")" + 
						"\nPersonal Record Time: " + submitscore.personalBestRecord +
						"\n\nWorld Record Holder: " + submitscore.worldRecordUsername + 
						"\nWorld Record Time: " + submitscore.worldRecord + "\n";

				
				if(restart)
				{
					LoadLevel("Game", 0);
					
				}
			}
		}

		if(latestScoreText.enabled && latestScoreTime + 2 < totalTime)
		{
			latestScoreText.enabled = false;
		}

		// Time runs out only when a limit is configured (time above zero); the clock is clamped to
		// maxTime, the selection dropped and the score submitted once, since the state is then
		// Over.
		if(maxTime <= totalTime && state != State.Over && GameData.rapidWordSweeperServices.time > 0)
		{
			edgeFlash.enabled = false;
			timeText.text = "Time: Over";
			state = State.Over;
			_totalTime = maxTime;
			mouseDown = false;
			foreach(TileScript t in _tiles)
			{
				t.selected = false;
			}
			SubmitScores();
		}
		else if(state == State.Over)
		{
			// Counts five seconds from stopTime, then restarts or opens the report, moving on
			// sooner once the score reply is processed; two seconds after stopping the text shows
			// 3.0.
			float timeout = Time.time - (stopTime);
			if(restart)
			{
				displayMessageText.text = "Restarting in " + (5 - timeout).ToString("0.0");
			}
			else
			{
				displayMessageText.text = "Going to game report in " + (5 - timeout).ToString("0.0");
			}
			if(timeout >= 5 || (_submitScoreMessage.processed && (_submitBugReportMessage == null || _submitBugReportMessage.finished)))
			{
				if(restart)
				{
					RestartGame();
				}
				else
				{
					LoadLevel("ReportScore", 0);
				}
			}
		}
		else if(state != State.Over)
		{
			timeText.text = "Time: " + (maxTime - totalTime).ToString("0.00");
			
			// Whole seconds left, truncated: 5 or fewer keeps the edge flash on, 6 to 10 lights it
			// only on odd values so it blinks each second; 7.4 s left gives 7 (on), 8.9 gives 8
			// (off).
			var timeleft = (int)(maxTime - totalTime);
			
			if(timeleft <= 5)
			{
				edgeFlash.enabled = true;
			}
			else if(timeleft <= 10)
			{
				if(timeleft % 2 == 1)
				{
					edgeFlash.enabled = true;
				}
				else
				{
					edgeFlash.enabled = false;
				}
			}
		}

		if(state == State.Checking)
		{		
			// If HintManager has not answered within a second, the word counts as invalid.
			if(stateChangeTime + 1 < Time.time)
			{
				hintManager.currentWordValid = false;
				hintManager.currentWordChecked = true;
			}


			if(hintManager.currentWordChecked)
			{
				if(hintManager.currentWordValid)
				{
					Debug.Log("Word valid");
					addCorrectWord(currentWord);
					// For each selected tile, tiles above it in its column drop one row, a new
					// tile fills the top row, and the used tile is removed and destroyed; i--
					// compensates for RemoveAt.
					for( var i = 0; i < _tiles.Count; i++ )
					{
						var t = _tiles[i];
						if( t.selected )
						{
							foreach( var c in _tiles )
							{
								if( c.x == t.x && c.y > t.y )
								{
									c.y--;
								}
							}
							CreateRandomTile(t.x, rows - 1);
							_tiles.RemoveAt(i);
							i--;
							Destroy(t.gameObject);
						}
					}
					
					if(GameData.rapidWordSweeperServices.hotTile)
					{
						CreateHot();
					}
				}
				else
				{
					Debug.Log("Word invalid");
					foreach( var t in _tiles )
					{
						t.selected = false;
					}
				}
				state = State.Normal;
				var hintstime = DateTime.Now;
				// The argument is true only for a valid word, so the hint cache is emptied only
				// after letters have changed.
				ResetWord(hintManager.currentWordValid);
				Debug.Log("Hint Time: " + (DateTime.Now - hintstime).TotalSeconds.ToString("0.000"));
			}
		}
		else if(state == State.Normal)
		{	
			mousePosition = Input.mousePosition;

			// A press starts a drag unless the menu is shown; release sends the word to Checking.
			if( Input.GetMouseButtonDown( 0 ) && !displayMenu )
			{
				mouseDown = true;
			}
			if( Input.GetMouseButtonUp( 0 ) )
			{
				mouseDown = false;
				state = State.Checking;
				Debug.Log("Checking word " + currentWord);
			}

			if(mouseDown)
			{
				var ray = Camera.main.ScreenPointToRay(mousePosition);
				// NameToLayer gives a layer index, shifted into a one-bit mask so the ray only
				// hits Tile-layer colliders within 1000 units.
				LayerMask layermask = LayerMask.NameToLayer("Tile");
				var layer = 1 << (int)layermask;

			    RaycastHit hit;
			    if ( Physics.Raycast( ray, out hit, 1000, layer) ) 
				{
					var transform = hit.collider.transform;
					var tile = transform.gameObject.GetComponent<TileScript>();					

					if(previousTile == null) //First mouse hover
					{
						AddTile(tile);
	   				}
					else
					{
						int xDif = Mathf.Abs(previousTile.x - tile.x);
						int yDif = Mathf.Abs(previousTile.y - tile.y);
						// Only an unselected tile within one cell on both axes, diagonals
						// included, extends the word.
						if(tile.selected == false && xDif <= 1 && yDif <= 1)
						{
							AddTile(tile);
						}
					}
				}
			}
	    }
	}
	
	/// <summary>
	/// Loads the scene from a coroutine; a time of zero or less loads at once without waiting.
	/// </summary>
	public void LoadLevel(string level, float time)//The method to switch scenes
	{
		StartCoroutine(LoadLevelAfterDelay(level, time));
	}
	
	private IEnumerator LoadLevelAfterDelay(string level, float time)//The method to switch scenes
	{
		if (time > 0)  //Time before intialize.
		{
			yield return new WaitForSeconds(time);
		}
		Application.LoadLevel(level);
	}
}

//=================================
//	Get Hints for Words
//=================================
public class HintManager : MonoBehaviour {
	/// <summary>
	/// One cell of a Board snapshot: its letter and whether it is on the current path.
	/// </summary>
	public class BoardPiece
	{
		public bool selected = false;
		public char character = ' ';
		
		public BoardPiece(char character, bool selected)
		{
			this.character = character;
			this.selected = selected;
		}
	}	
	
	/// <summary>
	/// Grid snapshot kept row-major in a flat array, cell (x, y) at x + y*columns; with 4 columns,
	/// (1, 2) is index 9. currentSelectedX/Y give the path's last cell, -1 when the path is empty.
	/// </summary>
	public class Board
	{
		public string currentWord;
		public int rows;
		public int columns;
		public int currentSelectedX;
		public int currentSelectedY;
		public BoardPiece[] board;
		
		public Board(string currentWord, int rows, int columns, int currentSelectedX, int currentSelectedY)
		{
			this.currentWord = currentWord;
			this.rows = rows;
			this.columns = columns;
			board = new BoardPiece[rows * columns];
			this.currentSelectedX = currentSelectedX;
			this.currentSelectedY = currentSelectedY;
		}
		
		/// <summary>
		/// Deep copy with a new BoardPiece per cell, so every cell of the source must be filled.
		/// </summary>
		public Board (Board b)
		{
			currentWord = b.currentWord;
			rows = b.rows;
			columns = b.columns;
			currentSelectedX = b.currentSelectedX;
			currentSelectedY = b.currentSelectedY;
			board = new BoardPiece[rows * columns];
			for(int i = 0; i < rows * columns; i++)
			{
				board[i] = new BoardPiece(b.board[i].character, b.board[i].selected);
			}
		}
		
		/// <summary>
		/// getBP, getS and getC return null, false or a space outside the grid, which lets
		/// neighbour loops probe past the edges; setBP and setS need in-range coordinates.
		/// </summary>
		public BoardPiece getBP(int x, int y)
		{
			if(x < 0 || x >= columns || y < 0 || y >= rows)
			{
				return null;
			}
			return board[x + y * columns];
		}
		
		public bool getS(int x, int y)
		{
			if(x < 0 || x >= columns || y < 0 || y >= rows)
			{
				return false;
			}
			return board[x + y * columns].selected;
		}
		
		public char getC(int x, int y)
		{
			if(x < 0 || x >= columns || y < 0 || y >= rows)
			{
				return ' ';
			}
			return board[x + y * columns].character;
		}
		
		public void setBP(int x, int y, BoardPiece bp)
		{
			board[x + y * columns] = bp;
		}
		
		public void setS(int x, int y, bool selected)
		{
			board[x + y * columns].selected = selected;
		}
	}
	

	private UnityEngine.GUIText hintText
	{
		get
		{
			return UnityEngine.GameObject.Find("Help").GetComponent<UnityEngine.GUIText>();
		}
	}
	
	/// <summary>
	/// Current hint words; CurrentBoard narrows the list and UpdateHints sorts and shows it.
	/// </summary>
	public List<string> validWords = new List<string>();
	
	
	private void WordReset()
	{
	}
	
	/// <summary>
	/// Minimum length for entering validWords; ValidWords raises it when the list grows past 13.
	/// </summary>
	int minValidWordSize = 2;
	
	public Board currentBoard;
	public bool currentWordValid = false;
	public bool currentWordChecked = false;
	string currentLanguage = string.Empty;
	/// <summary>
	/// Hint lists keyed by prefix; only the empty-prefix result is stored, and a new board clears
	/// it.
	/// </summary>
	Dictionary<string, List<string> > hintsList = new Dictionary<string, List<string> >();
	
	public void RestartGame(string language)
	{
	}

	/// <summary>
	/// Binary search of a sorted list, capped at 100 rounds, returning low: the match if found,
	/// otherwise near where the string would sit. In [ab, ac, ba], "b" exceeds "ac" at middle 1, so
	/// low becomes 2 and 2 is returned.
	/// </summary>
	int findWordIndex(List<string> words, string startChacters)
	{
		int low = 0;
		int high = words.Count - 1;
		int attempts = 0;
		for ( ; low < high && attempts < 100; attempts++)
		{
			int middle = ((high - low) / 2) + low;
			int comparison = startChacters.CompareTo(words[middle]);
			if(comparison > 0) //compareTo or bigger than
			{
				low = middle + 1;
				if(low > words.Count - 1)
				{
					low = words.Count - 1;
				}
			}
			else if(comparison < 0) //compareTo or smaller than
			{
				high = middle - 1;
				if(high < 0)
				{
					high = 0;
				}
			}
			else
			{
				low = middle;
				high = middle;
			}	
		}
		return low;
	}
	
	/// <summary>
	/// Fills validWords for a prefix from the local list and sets currentWordChecked. In a cheat
	/// mode it takes words between the prefix and the prefix with its last letter raised by one and
	/// searches the board for them; an empty prefix is searched only in Complete mode. Otherwise it
	/// checks only whether the prefix itself is a word.
	/// </summary>
	void getLocalHint(string startCharacters)
	{	
		validWords.Clear();
		if (GameData.rapidWordSweeperServices.cheatMode != Assets.Storage.RapidWordSweeper.Data.CheatMode.None)
		{
			
			List<string> hintList;
			if(hintsList.TryGetValue(startCharacters, out hintList))
			{
				validWords.AddRange(hintList);
			}
			else
			{
				minValidWordSize = 2;
				if (startCharacters.Length > 0)
				{
					// "ca" becomes "cb", so words starting with "ca" lie between the two indices
					// found.
					var lastChar = startCharacters[startCharacters.Length - 1];
					lastChar++;
					string upper = startCharacters.Substring(0, startCharacters.Length - 1) + lastChar;
					int lowerBound = findWordIndex(GameData.currentLanguage.words, startCharacters);
					int upperBound = findWordIndex(GameData.currentLanguage.words, upper);
					List<string> currentHintList = new List<string>();
					for(int i = lowerBound; i <= upperBound; i++)
					{
						currentHintList.Add(GameData.currentLanguage.words[i]);
					}
					ValidWords(currentBoard, currentHintList, validWords, 0);
				}
				else if(GameData.rapidWordSweeperServices.cheatMode == Assets.Storage.RapidWordSweeper.Data.CheatMode.Complete)
				{
					ValidWords(currentBoard, GameData.currentLanguage.words, validWords, 0);
				}
				hintList = new List<string>();
				hintList.AddRange(validWords);
				// Only the empty-prefix result goes into the cache.
				if(startCharacters.Length == 0)
				{
					hintsList[startCharacters] = hintList;
				}
			}
		}
		else
		{
			// Outside cheat modes the only check is an exact match at the search index.
			int index = findWordIndex(GameData.currentLanguage.words, startCharacters);
			if(GameData.currentLanguage.words[index] == startCharacters)
			{
				validWords.Add(GameData.currentLanguage.words[index]);
			}
		}
		
		UpdateHints();
		currentWordChecked = true;
	}
	
	int currentMaxWords;
	int currentMaxLength = 0;
	
	
	/// <summary>
	/// Pending "getwords" request; Update polls it for the reply.
	/// </summary>
	WebService currentWordHintsMessage; //Used for Server return messages
	void getHint(string startChacters)
	{
		getHint(startChacters, 100);
	}
	
	/// <summary>
	/// Asks the "getwords" service for up to currentMaxWords words starting with the prefix and at
	/// most maxLength letters; nothing is sent for an empty prefix or a length above 25.
	/// </summary>
	void getHint(string startChacters, int maxLength)
	{
		if(maxLength > 25 || startChacters.Length == 0)
			return;
		currentMaxLength = maxLength;
		
		var message = new GetWordsType();
		message.language = "english";
		message.maxLength = maxLength;
		message.startCharacters = startChacters;
		message.maxWords = currentMaxWords;

		currentWordHintsMessage = new WebService();
		currentWordHintsMessage.message.service = LocalServices.gameName;
		currentWordHintsMessage.message.messageType = "getwords";
		currentWordHintsMessage.message.jsonMessage = JsonMapper.ToJson(message);
		
		StartCoroutine(currentWordHintsMessage.Send());
	}
	
	/// <summary>
	/// Called on every tile added: resets the verdict, keeps only hints containing the new word,
	/// then judges locally when a word list is loaded, or asks the server for words one letter
	/// longer than the word.
	/// </summary>
	public void CurrentBoard(Board board)
	{
		currentMaxLength = 0;
		currentMaxWords = 100;

		currentBoard = board;
		currentWordValid = false;
		currentWordChecked = false;
		for(int i = 0; i < validWords.Count; i++)
		{
			if(validWords[i].Contains(board.currentWord) == false)
			{
				validWords.RemoveAt(i);
				i--;
			}
		}
		UpdateHints();

		if(GameData.currentLanguage.words.Count > 0)
		{
			getLocalHint(board.currentWord);
		}
		else
		{
			getHint(board.currentWord, board.currentWord.Length + 1);
		}
	}
	
	/// <summary>
	/// Used when the word is empty: resets the flags, clears the cache for a new board and, with
	/// local words, builds empty-prefix hints, which in Complete mode list words the whole board
	/// can form.
	/// </summary>
	public void ResetCurrentBoard(Board board, bool newBoard)
	{
		currentMaxLength = 0;
		currentMaxWords = 1000;
		currentBoard = board;
		currentWordValid = false;
		currentWordChecked = false;
		if(newBoard)
		{
			Debug.Log("Hint List Cleared");
			hintsList.Clear();
		}
		if(GameData.currentLanguage.words.Count > 0)
		{
			getLocalHint(string.Empty);
		}
	}
	
	
	/// <summary>
	/// Depth-first search over the board. With an empty word it starts a path at each cell, keeping
	/// candidates with that letter as prefix; otherwise it records the path's word if it is a
	/// candidate and extends into each unselected neighbour, keeping candidates with the longer
	/// prefix. Selection, last cell and word are restored after each step, so the Board returns as
	/// given.
	/// </summary>
	void ValidWords(Board b, List<string> possibleWords, List<string> validWords, int currentDepth)
	{
		if(b.currentWord.Length == 0)
		{
			for(int y = 0; y < b.rows; y++)
			{
				for(int x = 0; x < b.columns; x++)
				{
					
					string c = b.getC(x, y).ToString();
					b.setS(x, y, true);
					b.currentSelectedX = x;
					b.currentSelectedY = y;
					b.currentWord = c;
					
					var newPossibleWords = new List<string>();
					var charB = b.currentWord[b.currentWord.Length - 1];
					charB++;
					var upperB = b.currentWord.Substring(0, b.currentWord.Length - 1) + charB;
					var lowerBound = findWordIndex(possibleWords, b.currentWord);
					var upperbound = findWordIndex(possibleWords, upperB);
					for(var i = lowerBound; i <= upperbound; i++)
					{
						newPossibleWords.Add(possibleWords[i]);
					}

					if(newPossibleWords.Count > 0)
					{
						ValidWords(b, newPossibleWords, validWords, currentDepth + 1);
					}
					
					
					b.setS(x, y, false);
					b.currentSelectedX = -1;
					b.currentSelectedY = -1;
					b.currentWord = string.Empty;
				}
			}
		}
		else
		{
			// Now work with the range
			foreach (string word in possibleWords)
			{
				if (b.currentWord == word)
				{
					bool found = false;
					foreach (string vword in validWords)
					{
						if(vword == word)
						{
							found = true;
						}
					}
					if(!found && word.Length >= minValidWordSize)
					{
						validWords.Add(word);
					}
					
					// Past 13 words the minimum rises by one and shorter words are dropped: with
					// minimum 2, a fourteenth word removes every two-letter entry.
					if(validWords.Count > 13)
					{
						minValidWordSize++;
						for(int i = 0; i < validWords.Count; i++)
						{
							if(validWords[i].Length < minValidWordSize)
							{
								validWords.RemoveAt(i);
								i--;
							}
						}
					}
				}
			}
			
			// Paths stop at depth 25, and the remaining candidates are logged.
			if(currentDepth < 25)
			{
				for(int x = b.currentSelectedX - 1; x <= b.currentSelectedX + 1; x++)
				{
					for(int y = b.currentSelectedY - 1; y <= b.currentSelectedY + 1; y++)
					{
						var result = b.getBP(x, y);
						if(result != null)
						{
							if(!result.selected)
							{
								int xOld = b.currentSelectedX;
								int yOld = b.currentSelectedY;
								string oldWord = b.currentWord;
								b.currentSelectedX = x;
								b.currentSelectedY = y;
								b.setS(x, y, true);
								b.currentWord += b.getC(x, y);
								
								var newPossibleWords = new List<string>();
								foreach(var p in possibleWords)
								{
									if(p.IndexOf(b.currentWord) == 0)
									{
										newPossibleWords.Add(p);
									}
								}
								
								if(newPossibleWords.Count > 0)
								{
									ValidWords(b, newPossibleWords, validWords, currentDepth + 1);
								}

								b.setS(x, y, false);
								b.currentSelectedX = xOld;
								b.currentSelectedY = yOld;
								b.currentWord = oldWord;
							}
						}
					}
				}
			}
			else
			{
				var sb = new System.Text.StringBuilder();
				sb.Append("Max Depth\n");
				sb.Append(b.currentWord + "\n");
				foreach(string s in possibleWords)
				{
					sb.Append(s + "\n");
				}
				Debug.Log(sb.ToString());
			}
		}
	}
	

	/// <summary>
	/// Sorts hints longest first, then alphabetically, and writes them to the Help text; the
	/// current word is marked valid and sets currentWordValid, other words of the top length are
	/// marked best.
	/// </summary>
	public void UpdateHints()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		
		sb.Append("Hints: " + currentMaxLength+ "\n");

		int maxLength = 0;
		validWords.Sort(delegate(string x, string y)
		                {
							if(x.Length == y.Length)
		                    {
								return x.CompareTo(y);
							}
							return y.Length - x.Length;
		                });
		foreach(string s in validWords)
		{
			if(s.Length > maxLength)
			{
				maxLength = s.Length;
			}
		}
		foreach(string s in validWords)
		{
			if(s == currentBoard.currentWord)
			{
				sb.Append(s + " (Valid)\n");
				currentWordValid = true;	
			}
			else
			if(s.Length == maxLength)
			{
				sb.Append(s + " (Best)\n");
			}
			else
			{
				sb.Append(s + "\n");
			}
		}
		
		hintText.text = sb.ToString();
	}
	
	
	private void Update()
	{
		// Handles a finished reply for the current word: the first, length+1 reply clears old
		// hints, the board search runs on the returned words, and if fewer than the maximum came
		// back it asks again with maxLength L + L/2 + 1, so 4, 7, 11, 17, then 25 by the cap,
		// after which getHint sends nothing.
		if(currentWordHintsMessage != null && currentWordHintsMessage.finished == true && currentWordHintsMessage.success == true)
		{
			var activeMessage = new JsonData(JsonType.Array);
			var res = JsonMapper.ToObject<GetWordsReturnType>(currentWordHintsMessage.returnMessage.data, activeMessage);
			if(currentBoard != null && res.startCharacters == currentBoard.currentWord)
			{	
				if(currentMaxLength == res.startCharacters.Length + 1)
				{
					validWords.Clear();
				}
				minValidWordSize = 2;
				ValidWords(currentBoard, res.words, validWords, 0);
				UpdateHints();
				if(res.words.Count < currentMaxWords)
				{
					int value = currentMaxLength + currentMaxLength / 2 + 1;
					if(value > 25 && currentMaxLength < 25)
					{
						value = 25;
					}
					getHint(currentBoard.currentWord, value);
				}

				currentWordChecked = true;
			}
		}
	}
}
