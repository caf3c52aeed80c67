// Stand-in for the game's web server, service "rapidwordsweeper": scores kept under their options,
// the record lists, and words from the dictionary files the game ships.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Storage.RapidWordSweeper;
using UnityEngine;

public partial class GameServer
{
	class Score
	{
		public string username;
		public int score;
		public string options;
		public DateTime time;
	}

	readonly List<Score> scores = new List<Score>();
	readonly Dictionary<string, List<string>> words = new Dictionary<string, List<string>>();

	static string Options(string language, string dictionary, int size, int time, bool hot, string cheatMode)
	{
		return string.Join("|", language, dictionary, size, time, hot, cheatMode);
	}

	static int Place(List<Score> list, int score)
	{
		return 1 + list.Count(s => s.score > score);
	}

	// The share of the scores that this one reaches.
	static double Percentile(List<Score> list, int score)
	{
		return list.Count(s => s.score <= score) / (double)list.Count;
	}

	static GetRecordDataReturnType.RecordData Record(Score score)
	{
		return new GetRecordDataReturnType.RecordData(score.time, score.score, score.username);
	}

	List<string> Words(string language)
	{
		if (!words.ContainsKey(language))
		{
			words[language] = Resources.LoadAll<TextAsset>("Languages").Select(a => LanguageList.LoadFast(a.text))
				.Where(l => l.language == language).SelectMany(l => l.LoadWords().words).Distinct().OrderBy(w => w, StringComparer.Ordinal).ToList();
		}
		return words[language];
	}

	void AddGameHandlers()
	{
		On<SubmitScoreMessageType>(game, "submitscore", m =>
		{
			Score score = new Score();
			score.username = Player(m.passcode, m.guestPasscode);
			score.score = m.score;
			score.options = Options(m.language, m.dictionary, m.size, m.time, m.hot, m.cheatmode);
			score.time = DateTime.Now;
			scores.Add(score);
			List<Score> same = scores.FindAll(s => s.options == score.options);
			List<Score> mine = same.FindAll(s => s.username == score.username);
			Score record = same.OrderByDescending(s => s.score).First();
			int best = mine.Max(s => s.score);
			SubmitScoreMessageReturnType reply = new SubmitScoreMessageReturnType();
			reply.place = Place(same, score.score);
			reply.total = same.Count;
			reply.percentile = Percentile(same, score.score);
			reply.worldRecord = record.score;
			reply.worldRecordUsername = record.username;
			reply.personalBestPlace = Place(same, best);
			reply.personalBestTotal = same.Count;
			reply.personalBestPercentile = Percentile(same, best);
			reply.personalBestRecord = best;
			reply.personalAverage = (int)mine.Average(s => s.score);
			return reply;
		});
		On<GetRecordData>(game, "getrecorddata", m =>
		{
			string options = Options(m.language, m.dictionary, m.Size, m.Time, m.Hot, m.CheatMode);
			List<Score> same = scores.FindAll(s => s.options == options && (m.TimeFrameDays <= 0 || s.time > DateTime.Now.AddDays(-m.TimeFrameDays)));
			IEnumerable<GetRecordDataReturnType.RecordData> records;
			if (m.ResultType == "All")
				records = same.Select(Record);
			else if (m.ResultType == "Best")
				records = same.GroupBy(s => s.username).Select(g => Record(g.OrderByDescending(s => s.score).First()));
			else if (m.ResultType == "Average")
				records = same.GroupBy(s => s.username).Select(g => new GetRecordDataReturnType.RecordData(g.Max(s => s.time), g.Average(s => s.score), g.Key));
			else if (m.ResultType == "Personal")
			{
				string player = Player(m.passcode, m.guestPasscode);
				records = same.Where(s => s.username == player).Select(Record);
			}
			else
				throw new Refused("Unknown result type " + m.ResultType + ".");
			GetRecordDataReturnType reply = new GetRecordDataReturnType();
			reply.recordDatas = records.OrderByDescending(r => r.Score).Skip(m.StartID).Take(m.Count).ToList();
			return reply;
		});
		On<GetWordsType>(game, "getwords", m =>
		{
			GetWordsReturnType reply = new GetWordsReturnType();
			reply.startCharacters = m.startCharacters ?? string.Empty;
			reply.words = Words(m.language ?? string.Empty).Where(w => w.StartsWith(reply.startCharacters, StringComparison.Ordinal) && w.Length <= m.maxLength).Take(m.maxWords).ToList();
			return reply;
		});
	}
}
