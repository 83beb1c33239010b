// Stand-in for Combu, the game's sign-in and leaderboard server: its users and one leaderboard are
// held in memory. A refused call answers false.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Combu
{
	public static class CombuManager
	{
		public static CombuPlatform platform = new CombuPlatform();
	}

	public class CombuUser
	{
		public string userName;
		public bool authenticated;
	}

	public class CombuScore
	{
		public string userName;
		public long value;
	}

	public class CombuPlatform
	{
		public CombuUser localUser = new CombuUser();
		readonly Dictionary<string, string> passwords = new Dictionary<string, string>();
		readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		/// <summary>Refused for an empty name or password, or a name that is taken.</summary>
		public void Register(string userName, string password, Action<bool> callback)
		{
			bool ok = userName != "" && password != "" && !passwords.ContainsKey(userName);
			if (ok) passwords[userName] = password;
			callback(ok);
		}

		public void Authenticate(string userName, string password, Action<bool> callback)
		{
			string known;
			bool ok = password != "" && passwords.TryGetValue(userName, out known) && known == password;
			if (ok) localUser = new CombuUser { userName = userName, authenticated = true };
			callback(ok);
		}

		/// <summary>Posts the local user's score, replacing the one before.</summary>
		public void ReportScore(long score, Action<bool> callback)
		{
			if (localUser.authenticated) scores[localUser.userName] = score;
			callback(localUser.authenticated);
		}

		/// <summary>The scores, highest first.</summary>
		public void LoadScores(Action<CombuScore[]> callback)
		{
			callback(scores.OrderByDescending(s => s.Value).Select(s => new CombuScore { userName = s.Key, value = s.Value }).ToArray());
		}
	}
}
