/*
 * Abstract MonoBehaviour base that scene scripts extend to share an account menu, guest and user
 * session checks, interstitial ads, named audio playback, automatic bug reports, a credits market
 * with in-app billing, social posting, frame-rate smoothing and delayed level loading. Most
 * features run as per-frame state machines. A GUI method draws one screen on a DefaultGUISkin
 * grid, starts a WebService coroutine when a button is pressed, and on later passes polls that
 * request's finished, success and processed flags. Session data lives in
 * GameData.userLocalServices and in static fields such as currentPasscode, currentGuestPasscode,
 * haveStatus and the billing flags, so every instance shares it. Each scene calls one of the
 * *Start entry points once and the matching *Update every frame; subclasses supply the game name,
 * ad unit IDs, passcode-check messages, the screenshot coroutine and item ownership.
 */
using UnityEngine;
using System.Collections;
using Assets.Storage.General;
using System.Collections.Generic;
using LitJson;
using System.Linq;
using System;
using Assets.Storage.User;

/// <summary>
/// Subclasses must implement every abstract member below. Everything else, including the GUI state
/// machines, is driven by callers invoking the public methods each frame or GUI pass.
/// </summary>
public abstract class Common : MonoBehaviour {
	//******************** Account Data
	private AccountState _AccountMenuState;
	/// <summary>
	/// Holds the Time.timeSinceLevelLoad value at the last AccountMenuState assignment. The waiting
	/// screens compare against it so that their Return button only appears after 5 seconds.
	/// </summary>
	private float AccountPreviousStateChange;
	private string AccountPassword = "";
	private string AccountNewPassword = "";
	private string AccountConfirmNewPassword = "";
	private string AccountChangePasscode = "";
	private string AccountConfirmEmail = "";
	private string AccountActivationCode = "";
	private bool AccountPasswordError;
	private bool AccountEmailError;
	private string AccountConfirmPassword = "";
	private string AccountUsername = "";
	private WebService AccountCreateMessage;
	private WebService AccountLoginMessage;
	private WebService AccountChangePasscodeEmailMessage;
	private WebService AccountChangePasscodeMessage;
	private WebService AccountActivateMessage;
	private WebService AccountResentActivateCodeMessage;
	public bool AccountDisplayMenuFlag;
	
	/// <summary>
	/// Set only after a successful guest login reply in CheckGuestUsername, and cleared again when
	/// the guest passcode check fails. While it is empty, currentVersion reports Demo.
	/// </summary>
	public static string currentGuestPasscode = "";
	/// <summary>
	/// Holds the last user passcode that CheckUsername has seen. Resetting it to "" while a
	/// passcode is stored makes the next CheckUsername call send a fresh passcode check;
	/// MarketDisplay does this after a purchase.
	/// </summary>
	private static string currentPasscode = "";
	/// <summary>
	/// Every assignment, even of the same value, logs the new state and restarts the 5-second timer
	/// used by the waiting screens.
	/// </summary>
	private AccountState AccountMenuState {
		get { return _AccountMenuState; }
		set {
			Debug.Log(value);
			AccountPreviousStateChange = Time.timeSinceLevelLoad;
			_AccountMenuState = value;
		}
	}

	/// <summary>
	/// Login is the default value, so a new instance starts on the login screen. The -ing states
	/// are waiting screens that poll their request and move on once it has finished.
	/// </summary>
	private enum AccountState {
		Login,
		LoggingIn,
		LoggedIn,
		Create,
		Creating,
		ChangePassword,
		ChangePasswordEmail,
		ChangingPassword,
		Activate,
		Activating,
		ResendingEmail
	}

	/// <summary>
	/// Draws the screen for the current AccountMenuState on each GUI pass. A button press changes
	/// state, and the new screen is drawn on the next pass. The 7x2 grid is the default; several
	/// screens override the row count. Requests are kept in fields, so their errors can still be
	/// shown after the flow returns to the form screen.
	/// </summary>
	public void AccountDisplayMenu(DefaultGUISkin gui) {
		gui.rows = 7;
		gui.columns = 2;
		
		if (AccountMenuState == AccountState.Login) {
			//Login screen.
			if (GameData.userLocalServices.passcode.Length>0) {
				AccountMenuState = AccountState.LoggedIn;
			} else {
				gui.rows = 8;
				gui.Label("Login",0,0,1,-1);
				gui.Label("Email: ",1,0,1,1);
				GameData.userLocalServices.email = gui.TextField(GameData.userLocalServices.email,1,1,1,1);
				gui.Label("Password: ",2,0,1,1);
				AccountPassword = gui.PasswordField(AccountPassword,'*',2,1,1,1);
				if (gui.Button("Login",3,0,1,-1)) {
					LoginMessageType message = new LoginMessageType();
					message.email = GameData.userLocalServices.email;
					// Only the MD5 hex of the password is sent. The plain text stays in
					// AccountPassword until a successful login clears it.
					message.password = Security.GetMd5Hash(AccountPassword);
					// The flag sent is the inverse of the multi-device toggle drawn below.
					message.newPasscode = !GameData.userLocalServices.allowMultiDeviceLogin;
					AccountLoginMessage = new WebService();
					AccountLoginMessage.message.service = "user";
					AccountLoginMessage.message.messageType = "login";
					AccountLoginMessage.message.jsonMessage = JsonMapper.ToJson(message);
					StartCoroutine(AccountLoginMessage.Send());
					AccountMenuState = AccountState.LoggingIn;
				}
				// After a failed login, LoggingIn returns here with AccountLoginMessage still set,
				// so its errors stay visible until the next attempt replaces the request.
				if (AccountLoginMessage != null && AccountLoginMessage.finished && AccountLoginMessage.returnMessage.errors.Count>0) {
					gui.Label(AccountLoginMessage.printWarningsAndErrors(),4,0,1,-1);
				}
				if (gui.Button("Create New Account",5,1,1,1)) {
					AccountMenuState = AccountState.Create;
				}
				if (gui.Button("Change Password",5,0,1,1)) {
					AccountMenuState = AccountState.ChangePassword;
				}
				GameData.userLocalServices.allowMultiDeviceLogin = gui.Toggle(GameData.userLocalServices.allowMultiDeviceLogin, "Allow Multiple Device Logged In","Don't Allow Multiple Device Logged In",6,0,1,-1);
				if (gui.Button("Return to main menu",7,0,1,-1)) {
					AccountDisplayMenuFlag = false;
				}
			}
		} else if (AccountMenuState == AccountState.ChangePassword) {
			//Change password screen.
			gui.rows = 8;
			gui.Label("Change Password",0,0,1,-1);
			gui.Label("Email: ",1,0,1,1);
			GameData.userLocalServices.email = gui.TextField(GameData.userLocalServices.email,1,1,1,1);
			if (AccountChangePasscodeEmailMessage!=null && AccountChangePasscodeEmailMessage.finished && AccountChangePasscodeEmailMessage.returnMessage.errors.Count>0) {
				gui.Label(AccountChangePasscodeEmailMessage.printWarningsAndErrors(),2,0,1,1);
			}
			if (gui.Button("Send Change Passcode\n to your Email",2,1,1,1)) {
				ChangePasswordEmailMessageType message = new ChangePasswordEmailMessageType();
				message.email = GameData.userLocalServices.email;
				AccountChangePasscodeEmailMessage = new WebService();
				AccountChangePasscodeEmailMessage.message.service = "user";
				AccountChangePasscodeEmailMessage.message.messageType = "changepasswordemail";
				AccountChangePasscodeEmailMessage.message.jsonMessage = JsonMapper.ToJson(message);
				StartCoroutine(AccountChangePasscodeEmailMessage.Send());
				AccountMenuState = AccountState.ChangePasswordEmail;
			}
			gui.Label("Change Passcode: ",3,0,1,1);
			AccountChangePasscode = gui.TextField(AccountChangePasscode,3,1,1,1);
			gui.Label("New Password: ",4,0,1,1);
			AccountNewPassword = gui.PasswordField(AccountNewPassword,'*',4,1,1,1);
			if (AccountPasswordError) {
				gui.Label("*Confirm New Password: ",5,0,1,1);
			} else {
				gui.Label("Confirm New Password: ",5,0,1,1);
			}
			AccountConfirmNewPassword = gui.PasswordField(AccountConfirmNewPassword,'*',5,1,1,1);
			if (AccountChangePasscodeMessage!=null && AccountChangePasscodeMessage.finished && AccountChangePasscodeMessage.returnMessage.errors.Count>0) {
				gui.Label(AccountChangePasscodeMessage.printWarningsAndErrors(),6,0,1,-1);
			}
			if (gui.Button("Change Passcode",7,1,1,1)) {
				// The flag only stars the confirm label. The request below is sent only when both
				// entries match, and the change code is hashed like the passwords.
				AccountPasswordError = AccountNewPassword != AccountConfirmNewPassword;
				if (AccountNewPassword == AccountConfirmNewPassword) {
					ChangePasswordMessageType message = new ChangePasswordMessageType();
					message.email = GameData.userLocalServices.email;
					message.changeCode = Security.GetMd5Hash(AccountChangePasscode);
					message.newPassword = Security.GetMd5Hash(AccountNewPassword);
					AccountChangePasscodeMessage = new WebService();
					AccountChangePasscodeMessage.message.service = "user";
					AccountChangePasscodeMessage.message.messageType = "changepassword";
					AccountChangePasscodeMessage.message.jsonMessage = JsonMapper.ToJson(message);
					StartCoroutine(AccountChangePasscodeMessage.Send());
					AccountMenuState = AccountState.ChangingPassword;
				}
			}
			if (gui.Button("Return to login",7,0,1,1)) {
				AccountMenuState = AccountState.Login;
			}
		} else if (AccountMenuState == AccountState.ChangePasswordEmail) {
			gui.Label ("Sending change passcode to your email.",0,0,1,-1);
			// The escape button appears only after 5 seconds. For example, if the state was set at
			// t=10.0, the button shows once timeSinceLevelLoad passes 15.0. Until then the screen
			// waits for the reply.
			if (AccountPreviousStateChange + 5 < Time.timeSinceLevelLoad && gui.Button("Return to change password screen",6,0,1,-1)) {
				AccountMenuState = AccountState.ChangePassword;
			}
			// No null check is needed here, because this state is entered only right after the
			// request field is assigned on the change-password screen.
			if (AccountChangePasscodeEmailMessage.finished) {
				// Both outcomes return to the change-password screen. On success the code and
				// password fields are cleared for the emailed code; on failure the screen's error
				// label shows the reply's errors.
				if (AccountChangePasscodeEmailMessage.success) {
					AccountChangePasscode = "";
					AccountNewPassword = "";
					AccountConfirmNewPassword = "";
					Debug.Log("Change password sent: " + AccountChangePasscodeEmailMessage.returnMessage.data);
					AccountMenuState = AccountState.ChangePassword;
				} else {
					AccountMenuState = AccountState.ChangePassword;
				}
			}
		} else if (AccountMenuState == AccountState.ChangingPassword) {
			gui.Label ("Changing Password.",0,0,1,-1);
			if (AccountPreviousStateChange + 5 < Time.timeSinceLevelLoad && gui.Button("Return to change password screen",6,0,1,-1)) {
				AccountMenuState = AccountState.ChangePassword;
			}
			if (AccountChangePasscodeMessage.finished) {
				// A successful change goes back to the login form so the user can sign in with the
				// new password. A failure reopens the form, where the errors are displayed.
				if (AccountChangePasscodeMessage.success) {
					Debug.Log("Password changed.");
					AccountMenuState = AccountState.Login;
				} else {
					AccountMenuState = AccountState.ChangePassword;
				}
			}
		} else if (AccountMenuState == AccountState.LoggingIn) {
			gui.Label ("Logging In",0,0,1,-1);
			if (AccountPreviousStateChange + 5 < Time.timeSinceLevelLoad && gui.Button("Return",6,0,1,-1)) {
				AccountMenuState = AccountState.Login;
			}
			if (AccountLoginMessage.finished) {
				// On success the password is cleared and the passcode from the reply is stored. On
				// the next update CheckUsername sees the passcode differs from currentPasscode and
				// starts a passcode check.
				if (AccountLoginMessage.success) {
					AccountPassword = "";
					Debug.Log("Logged in.");
					GameData.userLocalServices.email = GameData.userLocalServices.email;
					JsonData jsonData = new JsonData(JsonType.Array);
					LoginMessageReturnType returnMessage = JsonMapper.ToObject<LoginMessageReturnType>(AccountLoginMessage.returnMessage.data, jsonData);
					GameData.userLocalServices.passcode = returnMessage.passcode;
					AccountMenuState = AccountState.LoggedIn;
				} else {
					AccountMenuState = AccountState.Login;
				}
			}
		} else if (AccountMenuState == AccountState.Create) {
			//Create account screen.
			gui.rows = 9;
			gui.Label("Create Account",0,0,1,-1);
			gui.Label("Email: ",1,0,1,1);
			GameData.userLocalServices.email = gui.TextField(GameData.userLocalServices.email,1,1,1,1);
			if (AccountEmailError) {
				gui.Label("*Confirm Email: ",2,0,1,1);
			} else {
				gui.Label("Confirm Email: ",2,0,1,1);
			}
			AccountConfirmEmail = gui.TextField(AccountConfirmEmail,2,1,1,1);
			gui.Label("Password: ",3,0,1,1);
			AccountPassword = gui.PasswordField(AccountPassword,'*',3,1,1,1);
			if (AccountPasswordError) {
				gui.Label("*Confirm Password: ",4,0,1,1);
			} else {
				gui.Label("Confirm Password: ",4,0,1,1);
			}
			AccountConfirmPassword = gui.PasswordField(AccountConfirmPassword,'*',4,1,1,1);
			gui.Label("Username: ",5,0,1,1);
			AccountUsername = gui.TextField(AccountUsername,5,1,1,1);
			if (AccountCreateMessage!=null && AccountCreateMessage.finished && AccountCreateMessage.returnMessage.errors.Count>0) {
				gui.Label(AccountCreateMessage.printWarningsAndErrors(),6,0,1,-1);
			}
			if (gui.Button("Create",7,1,1,1)) {
				// Both mismatch flags are recomputed on every press so that stale stars are
				// removed. The request is sent only when the email and password both match their
				// confirmations; the username is not validated here.
				AccountEmailError = GameData.userLocalServices.email != AccountConfirmEmail;
				AccountPasswordError = AccountPassword != AccountConfirmPassword;
				if (GameData.userLocalServices.email == AccountConfirmEmail && AccountPassword == AccountConfirmPassword) {
					CreateUserMessageType message = new CreateUserMessageType();
					message.email = GameData.userLocalServices.email;
					message.password = Security.GetMd5Hash(AccountPassword);
					message.username = AccountUsername;
					AccountCreateMessage = new WebService();
					AccountCreateMessage.message.service = "user";
					AccountCreateMessage.message.messageType = "create";
					AccountCreateMessage.message.jsonMessage = JsonMapper.ToJson(message);
					StartCoroutine(AccountCreateMessage.Send());
					AccountMenuState = AccountState.Creating;
				}
			}
			if (gui.Button("Back to login screen",8,0,1,-1)) {
				AccountMenuState = AccountState.Login;
			}
		} else if (AccountMenuState == AccountState.Creating) {
			//Creating screen
			gui.Label ("Creating Account",0,0,1,-1);
			if (AccountPreviousStateChange + 5 < Time.timeSinceLevelLoad && gui.Button("Return to create screen",6,0,1,-1)) {
				AccountMenuState = AccountState.Create;
			}
			if (AccountCreateMessage.finished) {
				// Success clears everything except the email, which stays filled in on the login
				// form that follows.
				if (AccountCreateMessage.success) {
					AccountConfirmEmail = "";
					AccountPassword = "";
					AccountConfirmPassword = "";
					AccountUsername = "";
					Debug.Log("Created: " + AccountCreateMessage.returnMessage.data);
					AccountMenuState = AccountState.Login;
				} else {
					AccountMenuState = AccountState.Create;
				}
			}
		} else if (AccountMenuState == AccountState.LoggedIn) {
			gui.Label("Account Info",0,0,1,-1);
			gui.Label("Logged in as " + GameData.userLocalServices.email,1,0,1,-1);
			// The Activate button is hidden once the local activated flag is set, either by a
			// passcode check or by a successful verify.
			if (!GameData.userLocalServices.activated && gui.Button("Activate",2,0,1,-1)) {
				AccountMenuState = AccountState.Activate;
			}
			GameData.userLocalServices.allowMultiDeviceLogin = gui.Toggle(GameData.userLocalServices.allowMultiDeviceLogin, "Allow Multiple Device Logged In","Don't Allow Multiple Device Logged In",3,0,1,-1);
			// Clearing the passcode sends the menu back to login. On the next update CheckUsername
			// sees the change, resets haveStatus and empties currentPasscode.
			if (gui.Button("Log Out",5,0,1,-1)) {
				GameData.userLocalServices.passcode = "";
				AccountMenuState = AccountState.Login;
			}
			if (gui.Button("Return to main menut",6,0,1,-1)) {
				AccountDisplayMenuFlag = false;
			}
		} else if (AccountMenuState == AccountState.Activate) {
			gui.Label("Activate",0,0,1,-1);
			gui.Label("Logged in as " + GameData.userLocalServices.email,1,0,1,-1);
			gui.Label("Activation Code: ",2,0,1,1);
			AccountActivationCode = gui.TextField(AccountActivationCode,2,1,1,1);
			// Resend errors and activate errors occupy the same cell in row 3.
			if (AccountResentActivateCodeMessage!=null && AccountResentActivateCodeMessage.finished && AccountResentActivateCodeMessage.returnMessage.errors.Count>0) {
				gui.Label(AccountResentActivateCodeMessage.printWarningsAndErrors(),3,0,1,-1);
			}
			if (AccountActivateMessage!=null && AccountActivateMessage.finished && AccountActivateMessage.returnMessage.errors.Count>0) {
				gui.Label(AccountActivateMessage.printWarningsAndErrors(),3,0,1,-1);
			}
			if (gui.Button("Activate",4,1,1,1)) {
				VerifyMessageType message = new VerifyMessageType();
				message.email = GameData.userLocalServices.email;
				// Both verify and resend requests carry the passcode from the login reply together
				// with the email.
				message.passcode = GameData.userLocalServices.passcode;
				message.verifyCode = AccountActivationCode;
				AccountActivateMessage = new WebService();
				AccountActivateMessage.message.service = "user";
				AccountActivateMessage.message.messageType = "verify";
				AccountActivateMessage.message.jsonMessage = JsonMapper.ToJson(message);
				StartCoroutine(AccountActivateMessage.Send());
				AccountMenuState = AccountState.Activating;
			}
			if (gui.Button("Resend Email",4,0,1,1)) {
				ResentVerifyEmailMessageType message = new ResentVerifyEmailMessageType();
				message.email = GameData.userLocalServices.email;
				message.passcode = GameData.userLocalServices.passcode;
				AccountResentActivateCodeMessage = new WebService();
				AccountResentActivateCodeMessage.message.service = "user";
				AccountResentActivateCodeMessage.message.messageType = "resentverifyemail";
				AccountResentActivateCodeMessage.message.jsonMessage = JsonMapper.ToJson(message);
				StartCoroutine(AccountResentActivateCodeMessage.Send());
				AccountMenuState = AccountState.ResendingEmail;
			}
			if (gui.Button("Return to account info",6,0,1,-1)) {
				AccountMenuState = AccountState.LoggedIn;
			}
		} else if (AccountMenuState == AccountState.Activating) {
			gui.Label ("Activating",0,0,1,-1);
			if (AccountActivateMessage.finished) {
				// Setting activated lets currentVersion report User rather than Guest, provided a
				// user passcode has been checked.
				if (AccountActivateMessage.success) {
					AccountMenuState = AccountState.LoggedIn;
					GameData.userLocalServices.activated = true;
				} else {
					AccountMenuState = AccountState.Activate;
				}
			}
			
			if (AccountPreviousStateChange + 5 < Time.timeSinceLevelLoad && gui.Button("Return to activate",6,0,1,-1)) {
				AccountMenuState = AccountState.Activate;
			}
		} else if (AccountMenuState == AccountState.ResendingEmail) {
			gui.Label ("Resending Email",0,0,1,-1);
			if (AccountResentActivateCodeMessage.finished) {
				// Either outcome returns to the Activate screen, where any errors from the resend
				// request are displayed.
				if (AccountResentActivateCodeMessage.success) {
					AccountMenuState = AccountState.Activate;
				} else {
					AccountMenuState = AccountState.Activate;
				}
			}
			
			if (AccountPreviousStateChange + 5 < Time.timeSinceLevelLoad && gui.Button("Return to activate",6,0,1,-1)) {
				AccountMenuState = AccountState.Activate;
			}
		} else {
			// Reached only if the state holds a value not handled above; offers a way out of the
			// menu.
			gui.Label("Unknown State",0,0,1,-1);
			if (gui.Button("Return to main menu",6,0,1,-1)) {
				AccountDisplayMenuFlag = false;
			}
		}
	}

	#region Ads
	/// <summary>
	/// Set by OnInterstisialsClosed when the ad listener reports the interstitial closed. Nothing
	/// in this class clears it.
	/// </summary>
	public bool InterstisialsClosed;
	protected abstract string MY_BANNERS_AD_UNIT_ID();

	protected abstract string MY_INTERSTISIALS_AD_UNIT_ID();

	/// <summary>
	/// Static, so it is shared by every instance. InitAds sets up the ad controller only while it
	/// is 0, and both InitAds and PlayAds increment it. For example, a first PlayAds call
	/// initializes the controller (count becomes 1), plays the ad, and leaves count at 2.
	/// </summary>
	static int count = 0;
	private void InitAds() {
		// Owning the "No ads and offline" item skips all ad setup. ItemOwned is supplied by the
		// subclass.
		if (!ItemOwned("No ads and offline")) {
			if (count==0) {
				Print ("Initial Ad Mob");
				Singletone<AndroidAdMobController>.instance.Init(MY_BANNERS_AD_UNIT_ID());
				Singletone<AndroidAdMobController>.instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID());
				Singletone<AndroidAdMobController>.instance.SetGender(GoogleGenger.Unknown);
			}
			count++;
		}
	}

	GameManager _gameManager;
	public GameManager gameManager {
		get {
			// The scene is searched only while the cached reference is null. If no GameManager
			// exists, every access searches again and returns null; the sound methods treat that
			// as not being in demo mode.
			if (_gameManager==null) {
				_gameManager = GameObject.FindObjectOfType<GameManager>();
			}
			return _gameManager;
		}
	}
	public void PlayAds() {
		if (!ItemOwned("No ads and offline")) {
			if (count==0) {
				InitAds();
			}
			Print ("Play Ad Mob");
			// The listener is added on every play and removed in OnInterstisialsClosed, so each
			// listener pairs with one close event.
			Singletone<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_closed",OnInterstisialsClosed);
				Singletone<AndroidAdMobController>.instance.StartInterstitialAd();
			count++;
		}
	}
	private void OnInterstisialsClosed() {
		Print ("Close");
		Singletone<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_closed",OnInterstisialsClosed);
		InterstisialsClosed = true;
	}
	 
	#endregion

	public void Start() {
	}
	
	/// <summary>
	/// Caches clips by resource path. A failed load is cached as null, so a missing clip logs its
	/// error once and is never reloaded.
	/// </summary>
	Dictionary<string, AudioClip> sources = new Dictionary<string, AudioClip>();
	
	public double audioVolume {
		get {
			return GameData.userLocalServices.audioVolume;
		}
		set {
			// Changes of 0.0001 or less are ignored. For example, going from 0.5 to 0.50005 does
			// nothing, while 0.5 to 0.6 retunes every source named "Sound" and stores the new
			// value.
			double diff = Math.Abs(GameData.userLocalServices.audioVolume-value);
			if (diff>0.0001) {
				AudioSource[] audios = GameObject.FindObjectsOfType<AudioSource>();
				foreach (AudioSource audio in audios) {
					if(audio.name == "Sound") {
						audio.volume = (float)value;
					}
				}
				GameData.userLocalServices.audioVolume = value;
				// When no sound is playing, a sample clip named by defaultAudioVolumeSound is
				// played at this object's position. That creates a "Sound" source, so further
				// changes while it plays only retune it.
				if (SoundAudios ==0) {
					PlaySoundAlways(defaultAudioVolumeSound(),transform.position);
				}
			}
		}
	}
	
	protected abstract string defaultAudioVolumeSound();
	
	public double musicVolume {
		get {
			return GameData.userLocalServices.musicVolume;
		}
		set {
			// Unlike audioVolume, this uses exact comparison, so any difference retunes all
			// sources named "Music" and stores the value.
			if (GameData.userLocalServices.musicVolume != value) {
				AudioSource[] audios = GameObject.FindObjectsOfType<AudioSource>();
				foreach (AudioSource audio in audios) {
					if(audio.name == "Music") {
						audio.volume = (float)value;
					}
				}
				GameData.userLocalServices.musicVolume = value;
			}
		}
	}
	/// <summary>
	/// Counts AudioSources by the name PlaySound gives them. Each access scans every AudioSource in
	/// the scene.
	/// </summary>
	public int MusicAudios {
		get {
			int count = 0;
			AudioSource[] audios = GameObject.FindObjectsOfType<AudioSource>();
			foreach (AudioSource audio in audios) {
				if(audio.name == "Music") {
					count ++;
				}
			}
			return count;
		}
	}
	public int SoundAudios {
		get {
			int count = 0;
			AudioSource[] audios = GameObject.FindObjectsOfType<AudioSource>();
			foreach (AudioSource audio in audios) {
				if(audio.name == "Sound") {
					count ++;
				}
			}
			return count;
		}
	}
	/// <summary>
	/// Moves every source named "Music", which are the one-shot objects created by PlaySound, to
	/// the given position.
	/// </summary>
	public void UpdateMusicLocation(Vector3 pos) {
		AudioSource[] audios = GameObject.FindObjectsOfType<AudioSource>();
		foreach (AudioSource audio in audios) {
			if(audio.name == "Music") {
				audio.transform.position = pos;
			}
		}
	}
	
	/// <summary>
	/// The sound argument is a Resources path. The first request loads the clip and later requests
	/// reuse the cached value.
	/// </summary>
	private AudioClip Load(string sound) {
		AudioClip audioClip;
		
		if (!sources.TryGetValue(sound, out audioClip)) {
			audioClip = (AudioClip)Resources.Load(sound, typeof(AudioClip));
			
			if (audioClip == null) {
				Debug.LogError("Unable to load audio " + sound + ".");
			}
			
			sources[sound] = audioClip;
		}
		
		return audioClip;
	}
	
	/// <summary>
	/// Music and sounds are skipped in the GameManager's demo mode. The *Always variants below
	/// ignore demo mode.
	/// </summary>
	public void PlayMusic(string sound, Vector3 position) {
		if (gameManager==null || !gameManager.demoMode) {
			AudioClip audioClip = Load(sound);
			
			if (audioClip != null) {
				PlaySound(audioClip, position, AudioType.Music);
			}
			
		}
	}
	public void PlayMusicAlways(string sound, Vector3 position) {
		AudioClip audioClip = Load(sound);
		
		if (audioClip != null) {
			PlaySound(audioClip, position, AudioType.Music);
		}
	}
	public void PlayRandomSoundAlways (string soundPrefix, int min, int max, Vector3 position) {
		// Unity's integer Random.Range excludes its upper bound, so max+1 makes max reachable. For
		// example, min 1 and max 3 pick 1, 2 or 3, and the prefix "Hit" then yields "Hit2" for a
		// roll of 2.
		int num = UnityEngine.Random.Range(min,max+1);
		string sound = soundPrefix + num;
		AudioClip audioClip = Load(sound);
		
		if (audioClip != null) {
			PlaySound(audioClip, position, AudioType.Sound);
		}
	}
	public void PlayRandomSound (string soundPrefix, int min, int max, Vector3 position) {
		int num = UnityEngine.Random.Range(min,max+1);
		string sound = soundPrefix + num;
		if (gameManager==null || !gameManager.demoMode) {
			AudioClip audioClip = Load(sound);
			
			if (audioClip != null) {
				PlaySound(audioClip, position, AudioType.Sound);
			}
			
		}
	}
	public void PlaySoundAlways(string sound, Vector3 position) {
		AudioClip audioClip = Load(sound);
		
		if (audioClip != null) {
			PlaySound(audioClip, position, AudioType.Sound);
		}
	}

	public void PlaySound(string sound, Vector3 position) {
		if (gameManager==null || !gameManager.demoMode) {
			AudioClip audioClip = Load(sound);
			
			if (audioClip != null) {
				PlaySound(audioClip, position, AudioType.Sound);
			}
			
		}
	}
	
	/// <summary>
	/// PlayClipAtPoint creates a temporary object named "One shot audio". This method renames it so
	/// that the volume setters and counters can find it by name.
	/// </summary>
	private void PlaySound(AudioClip audioClip, Vector3 position, AudioType type) {
		// For music, the AudioSource components already named "Music" are destroyed before the new
		// one-shot is renamed. Only the newest track keeps playing, and the new source is skipped
		// because it still has its temporary name when checked.
		if (type == AudioType.Music) {
			AudioSource.PlayClipAtPoint(audioClip, position, (float)GameData.userLocalServices.musicVolume);
			AudioSource[] audios = GameObject.FindObjectsOfType<AudioSource>();
			foreach (AudioSource audio in audios) {
				if(audio.name == "Music") {
					Destroy(audio);
				}
				if(audio.name == "One shot audio") {
					audio.name = "Music";
				}
			}
		} else if (type == AudioType.Sound) {
			// Sounds play at the stored sound volume and are all kept; each new one-shot becomes
			// another "Sound" source.
			AudioSource.PlayClipAtPoint(audioClip, position, (float)GameData.userLocalServices.audioVolume);
			AudioSource[] audios = GameObject.FindObjectsOfType<AudioSource>();
			foreach (AudioSource audio in audios) {
				if(audio.name == "One shot audio") {
					audio.name = "Sound";
				}
			}
		}
	}

	private enum AudioType {
		Music,
		Sound
	};



	GUIText _debug;
	/// <summary>
	/// Looks up the object named "DebugMessage" on first use and caches its GUIText.
	/// </summary>
	public GUIText debug {
		get{
			if (_debug==null)
				_debug = GameObject.Find ("DebugMessage").GetComponent<GUIText>();
			return _debug;
		}
	}
	List<string> textList = new List<string>();
	
	void MyCallback (string condition, string stacktrace, LogType type) {
		Print (type + " " + condition);
		Print(stacktrace);
	}
	
	
	void Print (string line) {
		// Keeps at most 21 lines. At 21 entries the oldest is removed before the new one is added,
		// and each line is prefixed with the real time since startup.
		if (textList.Count>20) {
			textList.RemoveAt(0);
		}
		textList.Add(Time.realtimeSinceStartup + " - " + line);
		string text = "";
		foreach (string t in textList) {
			text = text + t + "\n";
		}
	}
	public void CheckDevice() {
		// The request field is static, so device info is sent at most once however many instances
		// call this.
		if (deviceInfoMessage==null) {
			DeviceInfoMessageType di = new DeviceInfoMessageType(GetGameName(),new DeviceInfo());
			deviceInfoMessage = new WebService();
			deviceInfoMessage.message.service = "general";
			deviceInfoMessage.message.messageType = "deviceinfo";
			deviceInfoMessage.message.jsonMessage = JsonMapper.ToJson(di);
			StartCoroutine(deviceInfoMessage.Send());
		}
	}
	static WebService deviceInfoMessage;
	
	const int bugLevel = 50;
	WebService submitErrorMessage;
	protected int errorID;
	protected string errorContext = "";
	
	/// <summary>
	/// Stores the context label that goes into every bug report and makes MyErrorCallback the log
	/// handler.
	/// </summary>
	private void ErrorStart (string errorContext) {
		this.errorContext = errorContext;
		Application.RegisterLogCallback (MyErrorCallback);
	}
	private void MyErrorCallback (string condition, string stacktrace, LogType type) {
		// Only errors, asserts and exceptions are reported, and only the first one per instance,
		// because errorID is incremented after the report.
		if (errorID==0 && (type==LogType.Error || type==LogType.Assert || type==LogType.Exception)) {
			List<BugReport.DebugInfo> bugs = new List<BugReport.DebugInfo>();
			bugs.Add(new BugReport.DebugInfo(CleanUpError(condition),CleanUpError(stacktrace),type.ToString()));
			ReportBug("Autogenerated",bugs);
			errorID++;
		}
	}
	private string CleanUpError(string error) {
		// Angle brackets are removed from the condition and stack trace before they are
		// serialized.
		return error.Replace("<",string.Empty).Replace(">",string.Empty);
	}
	/// <summary>
	/// Sends a report containing the stored passcode, game name, current error context and the
	/// build time as version. Each call replaces submitErrorMessage with a new request.
	/// </summary>
	public void ReportBug(string message, List<BugReport.DebugInfo> bugs) {
		BugReport br = new BugReport();
		br.Passcode = GameData.userLocalServices.passcode;
		br.GameName = GetGameName();
		br.Context = errorContext;
		br.errors = bugs;
		br.Message = message;
		br.Version = BuildInfo.time;
		submitErrorMessage = new WebService();
		submitErrorMessage.message.service = "general";
		submitErrorMessage.message.messageType = "reportbug";
		submitErrorMessage.message.jsonMessage = JsonMapper.ToJson(br);
		StartCoroutine(submitErrorMessage.Send());
	}
	public abstract string GetGameService();
	public abstract string GetGameName();
	public bool SubmitScreenshotToFacebookFlag;
	public bool SubmitMessageToFacebookFlag;
	/// <summary>
	/// The first call while in Startup registers the listeners and initializes the SDK. Later
	/// passes draw the screenshot and show a button or label for the current state.
	/// </summary>
	public void SubmitScreenshotToFacebook(DefaultGUISkin gui, string postMessage) {
		if (facebookState==FacebookState.Startup) {
			FacebookInit();
		}
		
		gui.rows = 8;
		gui.columns = 1;
		gui.DrawTexture(FacebookScreenshot,ScaleMode.ScaleToFit,0,0,6,-1);
		
		// SigningIn still shows the sign-in button, so the login can be started again while
		// waiting for the authentication events.
		if (facebookState == FacebookState.Initilized || facebookState == FacebookState.SigningIn) {
			if (gui.Button("Sign In to Facebook",6,0,1,1)) {
				Singletone<SPFacebook>.instance.Login("email,publish_actions");
				facebookState = FacebookState.SigningIn;
			}
		} else if (facebookState == FacebookState.SignedIn) {
			// After a post_succeeded event the button is replaced by a label; after a post_failed
			// event the button text offers a retry.
			if (FacebookPostSuccess) {
				gui.Label("Post Success",6,0,1,1);
			} else {
				string text = "Post";
				if (FacebookPostFailed) {
					text = "Post Failed\nTry Again";
				}
				if (gui.Button(text,6,0,1,1)) {
					Singletone<SPFacebook>.instance.PostImage(postMessage,FacebookScreenshot);
					facebookState = FacebookState.Posting;
				}
			}
		} else {
			gui.Label(facebookState.ToString(),6,0,1,1);
		}
		if (gui.Button("Back",7,0,1,1)) {
			SubmitScreenshotToFacebookFlag = false;
		}
	}
	/// <summary>
	/// Follows the same state handling as SubmitScreenshotToFacebook, but posts a link with
	/// caption, description and picture instead of the image.
	/// </summary>
	public void SubmitMessageToFacebook(DefaultGUISkin gui, string link, string linkName, string linkCaption, string linkDescription, string picture) {	
		if (facebookState==FacebookState.Startup) {
			FacebookInit();
		}
		
		gui.rows = 8;
		gui.columns = 1;
		gui.DrawTexture(FacebookScreenshot,ScaleMode.ScaleToFit,0,0,6,-1);
		
		if (facebookState == FacebookState.Initilized || facebookState == FacebookState.SigningIn) {
			if (gui.Button("Sign In to Facebook",6,0,1,1)) {
				Singletone<SPFacebook>.instance.Login("email,publish_actions");
				facebookState = FacebookState.SigningIn;
			}
		} else if (facebookState == FacebookState.SignedIn) {
			if (FacebookPostSuccess) {
				gui.Label("Post Success",6,0,1,1);
			} else {
				string text = "Post";
				if (FacebookPostFailed) {
					text = "Post Failed\nTry Again";
				}
				if (gui.Button(text,6,0,1,1)) {
					Singletone<SPFacebook>.instance.Post(string.Empty,link,linkName,linkCaption,linkDescription,picture,string.Empty,string.Empty,string.Empty);
					facebookState = FacebookState.Posting;
				}
			}
		} else {
			gui.Label(facebookState.ToString(),6,0,1,1);
		}
		// The Back button clears SubmitScreenshotToFacebookFlag, which is the flag MarketDisplay
		// tests before drawing this screen.
		if (gui.Button("Back",7,0,1,1)) {
			SubmitScreenshotToFacebookFlag = false;
		}
	}
	
	bool FacebookPostSuccess;
	bool FacebookPostFailed;
	public Texture2D FacebookScreenshot;
	FacebookState facebookState;
	/// <summary>
	/// The listeners are registered before Init so that the facebook_inited event reaches
	/// FacebookOnInit. Until then the state stays Initilizing and the screen shows that name as a
	/// label.
	/// </summary>
	private void FacebookInit () {
		Singletone<SPFacebook>.instance.addEventListener("facebook_inited",FacebookOnInit);
		Singletone<SPFacebook>.instance.addEventListener("authentication_succeeded",FacebookOnAuth);
		Singletone<SPFacebook>.instance.addEventListener("authentication_failed",FacebookOnAuthFailed);
		Singletone<SPFacebook>.instance.addEventListener("post_failed",FacebookOnPostFailed);
		Singletone<SPFacebook>.instance.addEventListener("post_succeeded",FacebookOnPost);
		Singletone<SPFacebook>.instance.Init();
		facebookState = FacebookState.Initilizing;
	}
	
	private void FacebookOnInit() {
		if (Singletone<SPFacebook>.instance.IsLoggedIn) {
			FacebookOnAuth();
		}
		facebookState = FacebookState.Initilized;
	}
	
	private void FacebookOnAuth() {
		facebookState = FacebookState.SignedIn;
	}
	
	private void FacebookOnAuthFailed(){
		facebookState = FacebookState.Initilized;
	}
	
	/// <summary>
	/// Both post outcomes return to SignedIn; the success or failure flag decides what the post
	/// cell shows afterwards.
	/// </summary>
	private void FacebookOnPost() {
		FacebookPostSuccess = true;
		facebookState = FacebookState.SignedIn;
	}
	private void FacebookOnPostFailed() {
		FacebookPostFailed = true;
		facebookState = FacebookState.SignedIn;
	}
	private enum FacebookState {
		Startup,Initilizing,Initilized,SigningIn,SignedIn,Posting
	}
	
	/// <summary>
	/// Holds up to the 10 most recent per-frame FPS samples.
	/// </summary>
	Queue<float> framesPerSecond = new Queue<float>();
	public float SmoothFramesPerSecond {
		get {
			if (framesPerSecond.Count>0) {
				float total = 0;
				foreach (float frame in framesPerSecond) {
					total += frame;
				}
				return total/framesPerSecond.Count;
			}
			// With no samples yet the average would divide by zero, so 0.1 is returned instead.
			return 0.1f;
		}
	}
	float lastFrameRealtime;
	/// <summary>
	/// Must run before UpdateFramesPerSecond; otherwise the first interval is measured from
	/// application startup.
	/// </summary>
	public void StartFramesPerSecond() {
		lastFrameRealtime = Time.realtimeSinceStartup; 
	}
	public void UpdateFramesPerSecond() {
		float realtimeNow = Time.realtimeSinceStartup;
		// Each frame contributes 1/dt. For example, dt = 0.02 s gives a 50 FPS sample. A frame
		// with dt of 0 is skipped but still moves the reference time forward.
		float dt = realtimeNow - lastFrameRealtime;
		if (dt>0) {
			// When 10 samples are held, the oldest is dropped before the new one is added, so the
			// queue never exceeds 10.
			if (framesPerSecond.Count>9) {
				framesPerSecond.Dequeue();
			}
			framesPerSecond.Enqueue(1f/dt);
		}
		lastFrameRealtime = realtimeNow;
	}
	public void LoadLevel(string level) {
		StartCoroutine(LoadLevelAfterDelay(level,0f));
	}
	public void LoadLevel(string level, float time) {
		StartCoroutine(LoadLevelAfterDelay(level,time));
	}
	/// <summary>
	/// With a zero delay the coroutine reaches LoadLevel during the StartCoroutine call itself; a
	/// positive delay waits that many scaled seconds first.
	/// </summary>
	private IEnumerator LoadLevelAfterDelay(string level,float time) {
		if (time>0f) {
			yield return new WaitForSeconds(time);
		}
		Application.LoadLevel(level);
	}

	public GameVersion currentVersion {
		get {
			// The guest session is tested first, so without a guest passcode the result is Demo
			// even when a user passcode exists. For a user to count, the passcode that
			// CheckUsername last saw must be non-empty and the account must be activated.
			if (currentGuestPasscode.Length == 0) {
				return GameVersion.Demo;
			}
			else if (currentPasscode.Length == 0 || !GameData.userLocalServices.activated) {
				return GameVersion.Guest;
			}
			return GameVersion.User;
		}
	}

	public void RetryConnection() {
		// Clearing the guest login request makes the next CheckGuestUsername call send a new guest
		// login, as long as a guest name exists and no guest passcode is held.
		loginGuestMessage = null;
	}

	/// <summary>
	/// Advances guest setup by at most one step per call: obtain a guest name, log in as that
	/// guest, then check the guest passcode. Each request is sent once, and its processed flag
	/// ensures the reply is handled on only one call.
	/// </summary>
	private void CheckGuestUsername() {
		if (GameData.userLocalServices.guestName.Length == 0) {
			if (createGuestLoginMessage==null) {
				CreateGuestUsernameMessageType message = new CreateGuestUsernameMessageType();
				createGuestLoginMessage = new WebService();
				createGuestLoginMessage.message.service = "user";
				createGuestLoginMessage.message.messageType = "createguestuser";
				createGuestLoginMessage.message.jsonMessage = JsonMapper.ToJson(message);
				StartCoroutine(createGuestLoginMessage.Send());
			}
			else if (createGuestLoginMessage.finished && !createGuestLoginMessage.processed) {
				createGuestLoginMessage.processed = true;
				if (createGuestLoginMessage.success) {
					JsonData jsonData = new JsonData(JsonType.Array);
					CreateGuestUsernameMessageReturnType returnMessage = JsonMapper.ToObject<CreateGuestUsernameMessageReturnType>(createGuestLoginMessage.returnMessage.data,jsonData);
					GameData.userLocalServices.guestName = returnMessage.username;
				}
			}
		}
		else if (currentGuestPasscode.Length == 0) {
			if (loginGuestMessage==null) {
				GuestLoginMessageType message = new GuestLoginMessageType();
				message.username = GameData.userLocalServices.guestName;
				// The guest password is the MD5 hex of the guest name itself, so the stored name
				// alone is enough to log in again.
				message.password = Security.GetMd5Hash(GameData.userLocalServices.guestName);
				loginGuestMessage = new WebService();
				loginGuestMessage.message.service = "user";
				loginGuestMessage.message.messageType = "guestlogin";
				loginGuestMessage.message.jsonMessage = JsonMapper.ToJson(message);
				StartCoroutine(loginGuestMessage.Send());
			}
			else if (loginGuestMessage!=null && loginGuestMessage.finished && !loginGuestMessage.processed) {
				loginGuestMessage.processed = true;
				if (loginGuestMessage.success) {
					JsonData jsonData = new JsonData(JsonType.Array);
					GuestLoginMessageReturnType returnMessage = JsonMapper.ToObject<GuestLoginMessageReturnType>(loginGuestMessage.returnMessage.data,jsonData);
					currentGuestPasscode = returnMessage.passcode;
				}
			}
		}
		else if (checkGuestPasscodeMessage == null && currentGuestPasscode.Length>0) {
			checkGuestPasscodeMessage = GetCheckGuestPasscodeMessage(!haveGuestStatus);
			if (!haveGuestStatus) {
				haveGuestStatus = true;
			}
			StartCoroutine(checkGuestPasscodeMessage.Send());
		}
		else if (checkGuestPasscodeMessage.finished && !checkGuestPasscodeMessage.processed) {
			checkGuestPasscodeMessage.processed = true;
			if (checkGuestPasscodeMessage.success) {
				ProcessCheckGuestPasscodeMessage(checkGuestPasscodeMessage);
				Debug.Log("Guest Logged: " + GameData.userLocalServices.guestName);
			}
			else {
				Debug.Log("Failed Guest Log In");
				// A failed check clears the guest passcode, so currentVersion falls back to Demo.
				// The guest login branch stays idle until RetryConnection clears its finished
				// request.
				currentGuestPasscode = "";
			}
		}
		
	}

	protected WebService highScoreMessage;
	private static bool haveGuestStatus;
	WebService createGuestLoginMessage;
	WebService loginGuestMessage;
	WebService checkGuestPasscodeMessage;
	protected abstract WebService GetCheckGuestPasscodeMessage(bool includeStats);
	protected abstract void ProcessCheckGuestPasscodeMessage(WebService checkPasscodeMessage);

	/// <summary>
	/// Detects a change of the stored passcode by comparing it with the static currentPasscode.
	/// Every change is handled once, and the subclass-built check reply is processed once through
	/// its processed flag.
	/// </summary>
	private void CheckUsername () {
		if (currentPasscode != GameData.userLocalServices.passcode) {
			if (GameData.userLocalServices.passcode.Length>0) {
				// Statistics are requested only on the first check after startup or after a
				// logout; an empty passcode resets haveStatus so the next login asks again.
				checkPasscodeMessage = GetCheckPasscodeMessage(!haveStatus);
				if (!haveStatus) {
					haveStatus = true;
				}
				StartCoroutine(checkPasscodeMessage.Send());
			} else {
				haveStatus = false;
			}
			currentPasscode = GameData.userLocalServices.passcode;
		}
		if (checkPasscodeMessage != null && checkPasscodeMessage.finished && !checkPasscodeMessage.processed) {
			checkPasscodeMessage.processed = true;
			if (checkPasscodeMessage.success) {
				// The out arguments write the reply's flags and username straight into
				// userLocalServices. Beta testers and admins get the full User version, and
				// everyone else gets the build's configured version.
				ProcessCheckPasscodeMessage(checkPasscodeMessage,out GameData.userLocalServices.betatester,out GameData.userLocalServices.admin,out GameData.userLocalServices.activated, out GameData.userLocalServices.username);
				if (GameData.userLocalServices.betatester || GameData.userLocalServices.admin) {
					BuildInfo.currentVersion = GameVersion.User;
				} else {
					BuildInfo.currentVersion = BuildInfo.version;
				}
			} else {
				// A rejected passcode is cleared along with activation. The next call sees the
				// change and resets haveStatus, which effectively logs the user out.
				GameData.userLocalServices.passcode = "";
				GameData.userLocalServices.activated = false;
			}
		}
	}
	private static bool haveStatus;
	private WebService checkPasscodeMessage;
	protected abstract WebService GetCheckPasscodeMessage(bool includeStats);
	protected abstract void ProcessCheckPasscodeMessage(WebService message, out bool betatester, out bool admin, out bool activated, out string username);

	protected WebService MarketItemsMessage;
	protected WebService MarketItemPurchaseMessage;
	protected WebService MarketItemsHistoryMessage;
	/// <summary>
	/// These flags choose the market sub-screen. MarketDisplay tests them in a fixed order, so the
	/// first set flag wins.
	/// </summary>
	private bool MarketPurchaseItems;
	private bool MarketPurchaseCredits;
	private bool MarketEarnCredits;
	private int MarketCurrentCredits;
	private bool MarketPurchaseHistory;
	/// <summary>
	/// Paging offset shared by the item list and the history list; it is not reset when switching
	/// between them.
	/// </summary>
	private int MarketStartingRow;
	public bool MarketDisplayFlag;
	/// <summary>
	/// The passcode is sent along so the reply can carry the user's credits and ownership. With no
	/// login it is sent empty.
	/// </summary>
	public void RequestMarketItems() {
		GetMarketItemsMessageType message = new GetMarketItemsMessageType();
		message.GameName = GetGameName();
		message.Passcode = GameData.userLocalServices.passcode;
		MarketItemsMessage = new WebService();
		MarketItemsMessage.message.service = "general";
		MarketItemsMessage.message.messageType = "getmarketitems";
		MarketItemsMessage.message.jsonMessage = JsonMapper.ToJson(message);
		StartCoroutine(MarketItemsMessage.Send());
	}
	public void RequestMarketItemsHistory() {
		GetMarketItemsHistoryMessageType message = new GetMarketItemsHistoryMessageType();
		message.Passcode = GameData.userLocalServices.passcode;
		MarketItemsHistoryMessage = new WebService();
		MarketItemsHistoryMessage.message.service = "general";
		MarketItemsHistoryMessage.message.messageType = "getmarketitemshistory";
		MarketItemsHistoryMessage.message.jsonMessage = JsonMapper.ToJson(message);
		StartCoroutine(MarketItemsHistoryMessage.Send());
	}
	private List<GetMarketItemsMessageReturnType.MarketItem> MarketItems;
	private GetMarketItemsMessageReturnType.MarketItem MarketSelectedItem;
	private List<GetMarketItemsHistoryMessageReturnType.MarketItemHistory> MarketItemsHistory;
	
	public void MarketDisplay(DefaultGUISkin gui) {
		MarketDisplay(gui,string.Empty);
	}
	
	/// <summary>
	/// With the request fields nulled, the next MarketDisplay pass fetches items and history again.
	/// </summary>
	public void ClearMarketInfo() {
		MarketItemsMessage = null;
		MarketItemsHistoryMessage = null;
		Debug.Log("Clear Market Messages");
	}
	
	/// <summary>
	/// Each pass first advances the item, purchase and history requests, then draws one screen. The
	/// priority order is social post, account menu, buy credits, earn credits, history, items, and
	/// finally the main market menu.
	/// </summary>
	public void MarketDisplay(DefaultGUISkin gui, string purchaseItem) {
		int visibleRows = 4;
		
		gui.rows = visibleRows+2;
		gui.columns = 4;

		if (MarketItemsMessage==null) {
			RequestMarketItems();
		} else if (MarketItemsMessage.finished && !MarketItemsMessage.processed) {
			MarketItemsMessage.processed = true;
			if (MarketItemsMessage.success) {
				JsonData jsonData = new JsonData(JsonType.Array);
				GetMarketItemsMessageReturnType returnType = JsonMapper.ToObject<GetMarketItemsMessageReturnType>(MarketItemsMessage.returnMessage.data,jsonData);
				MarketItems = returnType.items;
				MarketCurrentCredits = returnType.CurrentCredits;
				Debug.Log("Market Credits: " + returnType.CurrentCredits);
			}
		}
		
		// Any finished purchase reply, whatever its result, triggers a refetch of items and
		// credits. Clearing currentPasscode also makes CheckUsername re-check the passcode on the
		// next update.
		if (MarketItemPurchaseMessage!=null && MarketItemPurchaseMessage.finished && !MarketItemPurchaseMessage.processed) {
			MarketItemPurchaseMessage.processed = true;
			ClearMarketInfo();
			currentPasscode = "";
		}

		// History is requested only while logged in; otherwise the field stays null and the
		// history screen shows its error label.
		if (MarketItemsHistoryMessage==null) {
			if (GameData.userLocalServices.passcode.Length>0) {
				RequestMarketItemsHistory();
			}
		} else if (MarketItemsHistoryMessage.finished && !MarketItemsHistoryMessage.processed) {
			MarketItemsHistoryMessage.processed = true;
			if (MarketItemsHistoryMessage.success) {
				JsonData jsonData = new JsonData(JsonType.Array);
				GetMarketItemsHistoryMessageReturnType returnType = JsonMapper.ToObject<GetMarketItemsHistoryMessageReturnType>(MarketItemsHistoryMessage.returnMessage.data,jsonData);
				MarketItemsHistory = returnType.items;
			}
		}
		
		if (SubmitScreenshotToFacebookFlag) {
			const string link = "https://play.google.com/store/apps/details?id=com.PrideTec.GalacticSwarmInvasionFree";
			string linkName = GetGameName();
			const  string linkCaption = "PrideTec brings a brand new and extremely fast paced Real Time Strategy (RTS) space game. ";
			const string linkDescription = "This is an amazing game! It has 50+ awesome Missions, It's so fun! ";
			const string picture = "https://lh5.ggpht.com/n8BS1KIWH_dvKBGyTU7914M1aMuHDJhmRY4PF28-YaopjmdxKqhpBZurdgzDgY_MYhM=w300";
			
			// Posts a fixed store link, caption, description and picture through the social
			// screen, using the game name as the link title.
			SubmitMessageToFacebook(gui,link,linkName,linkCaption,linkDescription,picture);
		} else if (AccountDisplayMenuFlag) {
			AccountDisplayMenu (gui);
		} else if (MarketPurchaseCredits) {
			// MarketAndroidDisplay returns false on the pass where Back is pressed, which closes
			// this sub-screen.
			MarketPurchaseCredits = MarketAndroidDisplay(gui);
		} else if (MarketEarnCredits) {
			gui.rows = 4;
			gui.columns = 4;
			
			gui.Label ("Earn Credits",0,0,1,-1);
			gui.Label ("Advertise on facebook",1,0,1,3);
			gui.Label ("Coming\nSoon",1,3,1,1);
			gui.Label ("Referral",2,0,1,3);
			gui.Label ("Coming\nSoon",2,3,1,1);
			if (gui.Button ("Back",3,0,1,-1)) {
				MarketEarnCredits = false;
			}
		} else if (MarketPurchaseHistory) {
			// The history screen shows one of four states in order: no request, request not yet
			// processed, failed reply, or the paged table.
			if (MarketItemsHistoryMessage == null) {
				gui.Label("Error\nDownloading\nHistory",0,0,gui.rows-1,-1);
				if (gui.Button ("Back",gui.rows-1,0,1,-1)) {
					MarketPurchaseHistory = false;
				}
			}else if (!MarketItemsHistoryMessage.processed) {
				gui.Label("Downloading\nHistory",0,0,gui.rows-1,-1);
				if (gui.Button ("Back",gui.rows-1,0,1,-1)) {
					MarketPurchaseHistory = false;
				}
			} else if (!MarketItemsHistoryMessage.success) {
				gui.Label("Failed to\nDownload\nHistory",0,0,gui.rows-1,-1);
				if (gui.Button ("Back",gui.rows-1,0,1,-1)) {
					MarketPurchaseHistory = false;
				}
			} else {
				gui.rows = visibleRows+2;
				gui.columns = 7;
			
				gui.Label("DateTime",0,0,1,2);
				gui.Label("Game Name\nItem Name",0,2,1,3);
				gui.Label("Price",0,5,1,1);
				gui.Label("Balance",0,6,1,1);
				// Shows rows MarketStartingRow to MarketStartingRow+3. For example, with an offset
				// of 4 and 9 entries, indices 4 to 7 are shown, and Next stays available because
				// 4+4 < 9.
				for (int r=0;r<visibleRows;r++) {
					int index = r + MarketStartingRow;
					if (index < MarketItemsHistory.Count) {
						gui.Label(MarketItemsHistory[index].Date.ToShortDateString(),r+1,0,1,2);
						gui.Label(MarketItemsHistory[index].GameName + "\n" + MarketItemsHistory[index].Name,r+1,2,1,3);
						gui.Label(MarketItemsHistory[index].Price.ToString(),r+1,5,1,1);
						gui.Label(MarketItemsHistory[index].Balance.ToString(),r+1,6,1,1);
					}
				}
				
				gui.columns = 3;
				if (MarketStartingRow>0 && gui.Button("Previous",gui.rows-1,0,1,1)) {
					MarketStartingRow -= visibleRows;
				}
				if (gui.Button("Back",gui.rows-1,1,1,1)) {
					MarketPurchaseHistory = false;
				}
				if (MarketStartingRow+visibleRows<MarketItemsHistory.Count && gui.Button("Next",gui.rows-1,2,1,1)) {
					MarketStartingRow+=visibleRows;
				}
			}
		} else if (MarketPurchaseItems) {
			if (MarketSelectedItem != null) {
				gui.Label ("Name:",0,0,1,2);
				gui.Label (MarketSelectedItem.MiniDescription,0,2,1,2);
				gui.Label ("Price:",1,0,1,1);
				gui.Label (MarketSelectedItem.Price.ToString(),1,1,1,1);
				gui.Label ("Balance:",1,2,1,1);
				gui.Label (MarketCurrentCredits.ToString(),1,3,1,1);
				gui.Label ("Description:",2,0,1,2);
				gui.Label (MarketSelectedItem.FullDescription,3,0,2,2);
				
				// The purchase cell is chosen in order: already owned, not logged in, price above
				// current credits (which opens the credits store), or a purchase button.
				if (MarketSelectedItem.Owned) {
					gui.Button ("Owned",2,2,3,2);
				} else if (GameData.userLocalServices.passcode.Length==0) {
					if (gui.Button ("Login to\nuse market",2,2,3,2)) {
						AccountDisplayMenuFlag = true;
					}
				} else if (MarketSelectedItem.Price>MarketCurrentCredits) {
					if (gui.Button ("Buy Credits",2,2,3,2)) {
						MarketPurchaseCredits = true;
					}
				} else if (gui.Button ("Purchase",2,2,3,2)) {
					PurchaseMarketItemMessageType message = new PurchaseMarketItemMessageType();
					message.Passcode = GameData.userLocalServices.passcode;
					message.MarketItemID = MarketSelectedItem.ID;
					MarketItemPurchaseMessage = new WebService();
					MarketItemPurchaseMessage.message.service = "general";
					MarketItemPurchaseMessage.message.messageType = "purchasemarketitem";
					MarketItemPurchaseMessage.message.jsonMessage = JsonMapper.ToJson(message);
					StartCoroutine(MarketItemPurchaseMessage.Send());
					// The item is marked owned as soon as the request is sent. The refetch that
					// follows the reply replaces the list with the server's view.
					MarketSelectedItem.Owned = true;
				}
				if (gui.Button("Back",gui.rows-1,0,1,-1)) {
					MarketSelectedItem = null;
				}
			} else {
					gui.Label ("Name",0,0,1,3);
					gui.Label ("Price",0,3,1,1);
				
					for (int r=0;r<visibleRows;r++) {
						int index = r + MarketStartingRow;
						if (index < MarketItems.Count) {
							// Owned items appear as plain labels showing their expiry date or
							// "Own". Unowned items have a name button and a price button, and
							// either one opens the detail view.
							if (MarketItems[index].Owned) {
								gui.Label (MarketItems[index].MiniDescription,r+1,0,1,3);
								if (MarketItems[index].Expires) {
									gui.Label ("Expires\n" + MarketItems[index].ExpireDate.ToShortDateString(),r+1,3,1,1);
								} else {
									gui.Label ("Own",r+1,3,1,1);
								}
							} else if (gui.Button(MarketItems[index].MiniDescription,r+1,0,1,3) || gui.Button(MarketItems[index].Price.ToString(),r+1,3,1,1)) {
								MarketSelectedItem = MarketItems[index];
							}
						}
					}
				
				gui.columns = 3;
				if (MarketStartingRow>0 && gui.Button("Previous",gui.rows-1,0,1,1)) {
					MarketStartingRow -= visibleRows;
				}
				if (gui.Button("Back",gui.rows-1,1,1,1)) {
					MarketPurchaseItems = false;
				}
				if (MarketStartingRow+visibleRows<MarketItems.Count && gui.Button("Next",gui.rows-1,2,1,1)) {
					MarketStartingRow+=visibleRows;
				}
			}
		} else {
			gui.rows = 6;
			gui.columns = 1;
			gui.Label ("Market",0,0,1,1);
			if (gui.Button ("Purchase Items",1,0,1,1)) {
				MarketPurchaseItems = true;
			}
			if (GameData.userLocalServices.passcode.Length==0) {
				if (gui.Button ("Login to\nuse market",2,0,3,-1)) {
					AccountDisplayMenuFlag = true;
				}
			} else {
				if (gui.Button ("Buy Credits",2,0,1,1)) {
					MarketPurchaseCredits = true;
				}
				if (gui.Button ("Earn Credits",3,0,1,1)) {
					MarketEarnCredits = true;
				}
				if (gui.Button ("View Purchase History",4,0,1,1)) {
					MarketPurchaseHistory = true;
				}
			}
			if (gui.Button ("Back",5,0,1,1)) {
				ClearMarketInfo();
				MarketDisplayFlag = false;
			}
		}
	}
	
	/// <summary>
	/// Only the start guard is per instance. The completion, error and consumed flags are static
	/// because the billing callbacks that set them are static.
	/// </summary>
	private bool marketAndroidInit_Start;
	private static bool marketAndroidInit_Complete;
	WebService MarketAndroidPuchasesMessage;
	private static bool marketAndroidError;
	private static bool MarketAndroidConsumedDone;
	int purchases;
	/// <summary>
	/// Runs the credits store screen and returns whether it should stay open. Unconsumed store
	/// purchases are reported to the server. When a reply arrives and the purchase count has not
	/// changed, the first purchase is consumed; its consume callback then clears the request so the
	/// remaining purchases are reported on the next pass.
	/// </summary>
	public bool MarketAndroidDisplay(DefaultGUISkin gui) {
		gui.rows = 4;
		
		if (Singletone<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count>0) {
			if (MarketAndroidPuchasesMessage==null) {
				PurchaseListMessageType message = new PurchaseListMessageType();
				message.Passcode = GameData.userLocalServices.passcode;
				foreach (GooglePurchaseTemplate purchase in Singletone<AndroidInAppPurchaseManager>.instance.inventory.purchases) {
					PurchaseListMessageType.Purchase newPurchase = new PurchaseListMessageType.Purchase();
					newPurchase.DeveloperPayload = purchase.developerPayload;
					newPurchase.OrderID = purchase.orderId;
					newPurchase.PackageName = purchase.packageName;
					newPurchase.Signature = purchase.signature;
					newPurchase.SKU= purchase.SKU;
					newPurchase.State = purchase.state.ToString();
					newPurchase.Token = purchase.token;
					message.Purchases.Add(newPurchase);
				}
				MarketAndroidPuchasesMessage = new WebService();
				MarketAndroidPuchasesMessage.message.service = "general";
				MarketAndroidPuchasesMessage.message.messageType = "purchaselist";
				MarketAndroidPuchasesMessage.message.jsonMessage = JsonMapper.ToJson(message);
				StartCoroutine(MarketAndroidPuchasesMessage.Send());
				Debug.Log("MarketAndroidPuchasesMessage.Send");
				// Records the count that was sent, so the reply can be matched against the
				// inventory at the time it arrives.
				purchases = Singletone<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count;
			} else if (MarketAndroidPuchasesMessage.finished && !MarketAndroidPuchasesMessage.processed) {
				MarketAndroidPuchasesMessage.processed = true;
				if (purchases == Singletone<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count) {
					if (Singletone<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count>0) {
						GooglePurchaseTemplate purchase = Singletone<AndroidInAppPurchaseManager>.instance.inventory.purchases[0];
						Singletone<AndroidInAppPurchaseManager>.instance.consume(purchase.SKU);
						Debug.Log (purchase.SKU + " consumed");
					}
				} else {
					// If purchases were added or removed while the request was in flight, the
					// request is dropped and the current list is sent again on the next pass.
					MarketAndroidPuchasesMessage = null;
				}
			}
		}
		
		// Set by the static consume callback. Clearing the request and the market info makes the
		// next passes report remaining purchases and refetch the credit balance.
		if (MarketAndroidConsumedDone) {
			Debug.Log ("MarketAndroidConsumedDone=false");
			MarketAndroidPuchasesMessage = null;
			ClearMarketInfo();
			MarketAndroidConsumedDone = false;
		}
		
		if (marketAndroidInit_Complete) {
			Singletone<AndroidInAppPurchaseManager>.instance.inventory.products.Sort( delegate(GoogleProductTemplate s1, GoogleProductTemplate s2) {
			// We want to sort by price, so comvert the strings "$##.##" 
			// based on the value of "##.##" using the 
			// Double.TryParse(string,NumberStyles,IfProvider,out double) overload.
				double price1 = 0, price2 = 0;
				double.TryParse(s1.price.Replace("$",string.Empty),out price1);
				double.TryParse(s2.price.Replace("$",string.Empty),out price2);
				// The comparison is done in cents. For example, "$0.99" and "$2.99" give 99 - 299
				// = -200, so the cheaper product sorts first. A price that fails to parse counts
				// as 0.
				return (int)(price1*100 - price2*100);
			});
			
			// The rows are a title, a header, one row per product and the Back row. With 3
			// products that makes 6 rows, with Back at row 5.
			gui.rows = Singletone<AndroidInAppPurchaseManager>.instance.inventory.products.Count + 3;
			gui.columns = 4;
			gui.Label("Current Credits: " + MarketCurrentCredits,0,0,1,-1);
			if (Singletone<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count>0) {
				gui.Label("Description (" + Singletone<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count + ")",1,0,1,3);
			} else {
				gui.Label("Description",1,0,1,3);
			}
			gui.Label("Price",1,3,1,1);
			for (int x=0; x < Singletone<AndroidInAppPurchaseManager>.instance.inventory.products.Count; x++) {
				GoogleProductTemplate product = Singletone<AndroidInAppPurchaseManager>.instance.inventory.products[x];
				string info = string.Empty;
				for (int y=0; y < Singletone<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count; y++) {
					GooglePurchaseTemplate purchase = Singletone<AndroidInAppPurchaseManager>.instance.inventory.purchases[y];
					if (product.SKU == purchase.SKU) {
						info = "DP: "+purchase.developerPayload +" OID:" +purchase.orderId + "\nPN:"+purchase.packageName+" S:"+purchase.signature.Length+" SK:"+purchase.SKU+"\nSt:"+purchase.state+"T:"+purchase.token.Length;
					}
				}
				gui.Label(product.description,x+2,0,1,3);
				// Starts the store purchase for this SKU. The outcome arrives later through
				// MarketAndroid_OnProductPurchased.
				if (gui.Button(product.priceCurrencyCode + "\n" + product.price,x+2,3,1,1)) {
					Singletone<AndroidInAppPurchaseManager>.instance.purchase(product.SKU);
				}
			}
		} else if (marketAndroidError) {
			gui.Label("Error Connecting\nto Market",0,0,gui.rows-1,-1);
		} else {
			gui.Label("Connecting and\nDownloading\nMarket Items",0,0,gui.rows-1,-1);
			// Called on every waiting pass; the start guard in MarketAndroidInit ensures setup
			// runs only once per instance.
			MarketAndroidInit();
		}

		if (gui.Button ("Back",gui.rows-1,0,1,-1)) {
			return false;
		}
		return true;
	}

	protected abstract string GetMarketAndroidBase64EncodedPublicKey();

	/// <summary>
	/// Registers three credit SKUs and the billing listeners, then loads the store with the
	/// subclass's public key. The completion and error flags are reset, so the screen shows its
	/// connecting label until the billing callbacks report back.
	/// </summary>
	public void MarketAndroidInit() {
		if (!marketAndroidInit_Start) {
			Singletone<AndroidInAppPurchaseManager>.instance.addProduct("100_credits");
			Singletone<AndroidInAppPurchaseManager>.instance.addProduct("300_credits");
			Singletone<AndroidInAppPurchaseManager>.instance.addProduct("500_credits");
			
			Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_purchased", MarketAndroid_OnProductPurchased);
			Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_consumed", MarketAndroid_OnProductConsumed);
			Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_billing_setup_finished", MarketAndroid_OnBillingConnected);		
			
			Singletone<AndroidInAppPurchaseManager>.instance.loadStore(GetMarketAndroidBase64EncodedPublicKey());
			marketAndroidInit_Start = true;
			marketAndroidError = false;
			marketAndroidInit_Complete = false;
		}
	}
	
	
	private static void MarketAndroid_OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
	}
	
	private static void MarketAndroid_OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
		MarketAndroidConsumedDone = true;
		Debug.Log ("MarketAndroidConsumedDone=true");
	}
	
	/// <summary>
	/// A successful purchase needs no action here, because MarketAndroidDisplay reports inventory
	/// purchases itself. A failure shows a native dialog with the response code and message.
	/// </summary>
	private static void MarketAndroid_OnProductPurchased(CEvent e) {
		BillingResult result = e.data as BillingResult;
		
		if(result.isSuccess) {
			MarketAndroid_OnProcessingPurchasedProduct(result.purchase);
		} else {
			AndroidMessage.Create("Product Purchase Failed", result.response.ToString()+ " " + result.message);
		}
		Debug.Log ("Purchased Response: " + result.response.ToString() + " " + result.message);
	}

	/// <summary>
	/// A successful consume sets MarketAndroidConsumedDone for the next MarketAndroidDisplay pass;
	/// a failure shows a native dialog.
	/// </summary>
	private static void MarketAndroid_OnProductConsumed(CEvent e) {
		BillingResult result = e.data as BillingResult;
		
		if(result.isSuccess) {
			MarketAndroid_OnProcessingConsumeProduct(result.purchase);
		} else {
			AndroidMessage.Create("Product Consume Failed", result.response.ToString()+ " " + result.message);
		}
		
		Debug.Log ("Cousume Response: " + result.response.ToString() + " " + result.message);
	}
	
	/// <summary>
	/// The listener removes itself so setup completes once. On success it requests product details
	/// and waits for them; on failure the display switches to its error label.
	/// </summary>
	private static void MarketAndroid_OnBillingConnected(CEvent e) {
		BillingResult result = e.data as BillingResult;

		Singletone<AndroidInAppPurchaseManager>.instance.removeEventListener("on_billing_setup_finished", MarketAndroid_OnBillingConnected);
		if(result.isSuccess) {
			Singletone<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
			Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_retrieve_produc_finished", MarketAndroid_OnRetriveProductsFinised);
		} else {
			marketAndroidError = true;
		}
		
		Debug.Log ("Connection Response2: " + result.response.ToString() + " " + result.message);
	}
	
	/// <summary>
	/// A successful product retrieval enables the product list in MarketAndroidDisplay; a failure
	/// shows the error label instead.
	/// </summary>
	private static void MarketAndroid_OnRetriveProductsFinised(CEvent e) {
		BillingResult result = e.data as BillingResult;
		
		Singletone<AndroidInAppPurchaseManager>.instance.removeEventListener("on_retrieve_produc_finished", MarketAndroid_OnRetriveProductsFinised);
		if(result.isSuccess) {
			marketAndroidInit_Complete = true;
		} else {
			marketAndroidError = true;
		}

		Debug.Log ("Connection Response4: " + result.response.ToString() + " " + result.message);
	}
	
	private bool printScreen;
	public virtual void PrintScreen() {
		// Captures one screenshot per key press into the project's data folder, named with the
		// current time. The superSize of 4 renders it at four times the screen resolution. The
		// latch resets on any frame without a key-down.
		if (Input.GetKeyDown(KeyCode.P)) {
			if (!printScreen) {
				Debug.Log ("Capture Screenshot");
				string imageName = string.Format("{0}/screen_{1}.jpg", Application.dataPath, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
				Application.CaptureScreenshot(imageName, 4);
				printScreen = true;
			}
		} else {
			printScreen = false;
		}
	}

	/// <summary>
	/// The order matters: the error context is registered first so setup errors are reported, and
	/// one update then sets the version and starts the session checks before the FPS clock is
	/// reset.
	/// </summary>
	public virtual void GameManagerStart() {
		ErrorStart ("Game Manager");
		GameManagerUpdate();
		StartFramesPerSecond();
	}
	/// <summary>
	/// Called every frame. The version is refreshed from the current sessions before the guest and
	/// user checks run, and each of those checks advances its own request by at most one step.
	/// </summary>
	public void GameManagerUpdate() {
		BuildInfo.currentVersion = currentVersion;
		CheckGuestUsername();
		CheckUsername();
		PrintScreen();
		UpdateFramesPerSecond();
	}
	
	/// <summary>
	/// Ads are set up and device info is sent at most once, then one menu update runs immediately.
	/// </summary>
	public void MainMenuStart() {
		ErrorStart ("Main Menu");
		InitAds();
		CheckDevice();
		MainMenuUpdate();
	}

	public void MainMenuUpdate() {
		BuildInfo.currentVersion = currentVersion;
		CheckGuestUsername();
		CheckUsername();
		PrintScreen();
	}

	/// <summary>
	/// Plays an interstitial ad on entry; the close callback sets InterstisialsClosed.
	/// </summary>
	public void ReportScoreStart() {
		//*************** Init ad
		ErrorStart ("Report Score");
		PlayAds();
		ReportScoreUpdate();
	}

	/// <summary>
	/// Unlike the other updates, this does not run CheckUsername. The screenshot coroutine starts
	/// once, on the first update after ReportScoreInit is true.
	/// </summary>
	public void ReportScoreUpdate() {
		BuildInfo.currentVersion = currentVersion;
		CheckGuestUsername();
		PrintScreen();
		if (ReportScoreInit) {
			StartCoroutine(CreateScreenShot());
			ReportScoreInit = false;
		}
	}

	public abstract IEnumerator CreateScreenShot ();
	public bool ReportScoreInit = true;
	/// <summary>
	/// Used by the ad methods to test for the "No ads and offline" item.
	/// </summary>
	public abstract bool ItemOwned(string name);

}
