// Stand-in for the account service the game's HappyUserServiceController talks to: anonymous
// sessions, email accounts with passwords, Facebook links, in memory. Each call is a POST of JSON
// fields to /account/<call>; the answer carries status_code (1 success, 301 Facebook login linked
// elsewhere, 351 email of another account, 356 email already registered, 0 failure) and message.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
	public class AccountService
	{
		const int SUCCESS = 1, FAILED = 0, FACEBOOK_LINKED_ELSEWHERE = 301, EMAIL_OF_ANOTHER_ACCOUNT = 351, EMAIL_REGISTERED = 356;

		public class Account
		{
			public string SessionId = Guid.NewGuid().ToString("N"), Email, Password, FacebookToken;
		}

		readonly List<Account> accounts = new List<Account>();

		public string Answer(string path, string body)
		{
			Hashtable request = MiniJSON.JsonDecode(body) as Hashtable ?? new Hashtable();
			string Field(string key) { return request[key] as string; }
			Hashtable answer;
			lock (accounts) answer = Handle(path.Substring(path.LastIndexOf('/') + 1), Field);
			return MiniJSON.JsonEncode(answer);
		}

		Hashtable Handle(string call, Func<string, string> field)
		{
			Account bySession = Find(a => a.SessionId == field("session_id"));
			Account byEmail = Find(a => a.Email != null && a.Email == field("email")?.ToLowerInvariant());
			Account byFacebook = Find(a => a.FacebookToken != null && a.FacebookToken == field("facebook_token"));
			bool passwordOk = byEmail != null && byEmail.Password == field("password");
			switch (call)
			{
				case "anonymous_session":
					return Session(New());
				case "check_email_available":
					return byEmail != null ? Status(EMAIL_REGISTERED, "This email is already registered") : Status(SUCCESS);
				case "create_account":
					if (byEmail != null) return Status(EMAIL_REGISTERED, "This email is already registered");
					Account created = New();
					created.Email = field("email").ToLowerInvariant();
					created.Password = field("password");
					return Session(created);
				case "login":
					return passwordOk ? Session(byEmail) : Status(FAILED, byEmail == null ? "No account uses this email" : "Wrong password");
				case "login_by_fb":
					if (string.IsNullOrEmpty(field("facebook_token"))) return Status(FAILED, "No Facebook login");
					return Session(byFacebook ?? New(a => a.FacebookToken = field("facebook_token")));
				case "link_email":
					if (bySession == null) return Status(FAILED, "Unknown session");
					if (byEmail != null && byEmail != bySession) return Status(EMAIL_OF_ANOTHER_ACCOUNT, "This email belongs to another account");
					bySession.Email = field("email").ToLowerInvariant();
					bySession.Password = field("password");
					return Status(SUCCESS);
				case "link_fb":
					if (bySession == null || string.IsNullOrEmpty(field("facebook_token"))) return Status(FAILED, "Unknown session or no Facebook login");
					if (byFacebook != null && byFacebook != bySession) return Status(FACEBOOK_LINKED_ELSEWHERE, "This Facebook login is linked to another account");
					bySession.FacebookToken = field("facebook_token");
					return Status(SUCCESS);
				case "verify_email":
					if (!passwordOk) return Status(FAILED, byEmail == null ? "No account uses this email" : "Wrong password");
					if (byFacebook != null && byFacebook != byEmail) return Status(FACEBOOK_LINKED_ELSEWHERE, "This Facebook login is linked to another account");
					if (!string.IsNullOrEmpty(field("facebook_token"))) byEmail.FacebookToken = field("facebook_token");
					return Status(SUCCESS);
				case "reset_password":
					return byEmail == null ? Status(FAILED, "No account uses this email") : Status(SUCCESS);
				case "session_token":
					if (bySession == null) return Status(FAILED, "Unknown session");
					Hashtable token = Status(SUCCESS);
					token["token"] = Guid.NewGuid().ToString("N");
					return token;
				case "logout":
					return Status(SUCCESS);
				default:
					return Status(FAILED, "Unknown call " + call);
			}
		}

		/// <summary>The account of a session id, for the game server's sign-in.</summary>
		public bool Knows(string sessionId)
		{
			lock (accounts) return Find(a => a.SessionId == sessionId) != null;
		}

		/// <summary>Whether the account of a session id has a Facebook login linked.</summary>
		public bool LinkedToFacebook(string sessionId)
		{
			lock (accounts) return Find(a => a.SessionId == sessionId && a.FacebookToken != null) != null;
		}

		Account Find(Func<Account, bool> match) { return accounts.FirstOrDefault(match); }

		Account New(Action<Account> init = null)
		{
			Account account = new Account();
			init?.Invoke(account);
			accounts.Add(account);
			return account;
		}

		static Hashtable Status(int code, string message = null)
		{
			return new Hashtable { { "status_code", code }, { "message", message } };
		}

		static Hashtable Session(Account account)
		{
			Hashtable answer = Status(SUCCESS);
			answer["session_id"] = account.SessionId;
			Hashtable data = new Hashtable();
			if (account.FacebookToken != null)
			{
				data["facebook_access_token"] = account.FacebookToken;
				// Seconds since 1970 as a JSON float (written with ".0"), as the game unboxes a double.
				data["facebook_expiration"] = (double)DateTimeOffset.UtcNow.AddDays(60).ToUnixTimeSeconds();
			}
			answer["custom_session_data"] = data;
			return answer;
		}
	}
}
