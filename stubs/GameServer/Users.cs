// Stand-in for the game's web server, service "user" and the passcode checks: guests, accounts,
// passcodes, activation and change-password codes (mailed, that is printed).
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Storage.General;
using Assets.Storage.RapidWordSweeper;
using Assets.Storage.User;

public partial class GameServer
{
	class Account
	{
		public string email;
		public string password;
		public string username;
		public string verifyCode;
		public string changeCode;
		public bool activated;
		public bool admin;
		public int credits;
		public List<OwnedItem> owned = new List<OwnedItem>();
		public List<GetMarketItemsHistoryMessageReturnType.MarketItemHistory> history = new List<GetMarketItemsHistoryMessageReturnType.MarketItemHistory>();
	}

	readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
	readonly Dictionary<string, Account> passcodes = new Dictionary<string, Account>();
	readonly HashSet<string> guestNames = new HashSet<string>();
	readonly Dictionary<string, string> guestPasscodes = new Dictionary<string, string>();

	// For tests: credits given by hand, as an administrator would.
	public void AddCredits(string email, int credits)
	{
		lock (this)
			accounts[email].credits += credits;
	}

	Account ByPasscode(string passcode)
	{
		Account account = Optional(passcode);
		if (account == null)
			throw new Refused("Unknown passcode.");
		return account;
	}

	Account Optional(string passcode)
	{
		Account account;
		return passcodes.TryGetValue(passcode ?? string.Empty, out account) ? account : null;
	}

	Account ByEmail(string email)
	{
		Account account;
		if (!accounts.TryGetValue(email ?? string.Empty, out account))
			throw new Refused("No account has that email.");
		return account;
	}

	// The name scores are kept under: the account's, else the guest's.
	string Player(string passcode, string guestPasscode)
	{
		Account account = Optional(passcode);
		string guest;
		if (account != null)
			return account.username;
		if (guestPasscodes.TryGetValue(guestPasscode ?? string.Empty, out guest))
			return guest;
		throw new Refused("Not logged in.");
	}

	string NewPasscode()
	{
		return Guid.NewGuid().ToString("N");
	}

	void AddUserHandlers()
	{
		On<CreateGuestUsernameMessageType>("user", "createguestuser", m =>
		{
			string name;
			do
				name = "Guest" + NewCode();
			while (!guestNames.Add(name));
			return new CreateGuestUsernameMessageReturnType(name);
		});
		On<GuestLoginMessageType>("user", "guestlogin", m =>
		{
			if (string.IsNullOrEmpty(m.username) || m.password != Security.GetMd5Hash(m.username))
				throw new Refused("Wrong guest name or password.");
			string passcode = NewPasscode();
			guestPasscodes[passcode] = m.username;
			return new GuestLoginMessageReturnType(passcode);
		});
		On<CreateUserMessageType>("user", "create", m =>
		{
			if (string.IsNullOrEmpty(m.email))
				throw new Refused("An email is needed.");
			if (accounts.ContainsKey(m.email))
				throw new Refused("That email already has an account.");
			Account account = new Account();
			account.email = m.email;
			account.password = m.password;
			account.username = string.IsNullOrEmpty(m.username) ? m.email : m.username;
			account.verifyCode = NewCode();
			accounts[m.email] = account;
			Mail(m.email, "Your Rapid Word Sweeper activation code is " + account.verifyCode);
			return account.username;
		});
		On<LoginMessageType>("user", "login", m =>
		{
			Account account;
			if (!accounts.TryGetValue(m.email ?? string.Empty, out account) || account.password != m.password)
				throw new Refused("Wrong email or password.");
			if (m.newPasscode)
			{
				foreach (string old in passcodes.Where(p => p.Value == account).Select(p => p.Key).ToList())
					passcodes.Remove(old);
			}
			LoginMessageReturnType reply = new LoginMessageReturnType(account.admin);
			reply.passcode = NewPasscode();
			passcodes[reply.passcode] = account;
			return reply;
		});
		On<VerifyMessageType>("user", "verify", m =>
		{
			Account account = ByPasscode(m.passcode);
			if (account.email != m.email || account.verifyCode != m.verifyCode)
				throw new Refused("Wrong activation code.");
			account.activated = true;
			return true;
		});
		On<ResentVerifyEmailMessageType>("user", "resentverifyemail", m =>
		{
			Account account = ByPasscode(m.passcode);
			Mail(account.email, "Your Rapid Word Sweeper activation code is " + account.verifyCode);
			return true;
		});
		On<ChangePasswordEmailMessageType>("user", "changepasswordemail", m =>
		{
			Account account = ByEmail(m.email);
			account.changeCode = NewCode();
			Mail(account.email, "Your Rapid Word Sweeper change passcode is " + account.changeCode);
			return true;
		});
		On<ChangePasswordMessageType>("user", "changepassword", m =>
		{
			Account account = ByEmail(m.email);
			if (account.changeCode == null || Security.GetMd5Hash(account.changeCode) != m.changeCode)
				throw new Refused("Wrong change passcode.");
			account.password = m.newPassword;
			account.changeCode = null;
			return true;
		});
		On<CheckGuestPasscodeMessageType>(game, "guestpasscodecheck", m =>
		{
			string guest;
			if (!guestPasscodes.TryGetValue(m.passcode ?? string.Empty, out guest) || guest != m.username)
				throw new Refused("Unknown guest passcode.");
			return new CheckGuestPasscodeReturnMessageType();
		});
		On<CheckPasscodeMessageType>(game, "passcodecheck", m =>
		{
			Account account = ByPasscode(m.passcode);
			return new CheckPasscodeReturnMessageType(account.username, account.activated, false, account.admin, account.owned.Count > 0, account.owned);
		});
	}
}
