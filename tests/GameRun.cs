using System.Diagnostics;
using Microsoft.Data.Sqlite;
using Xunit;

/// <summary>Runs the start (the example) as a child process with its own data folder and a command
/// script, and reads what it printed and what it saved.</summary>
public sealed class GameRun
{
	public readonly string Dir;
	public string Output = "";

	public GameRun(string dir = null)
	{
		Dir = dir ?? Directory.CreateTempSubdirectory("game-test-").FullName;
	}

	public static GameRun Play(params string[] commands) { return new GameRun().Run(commands); }

	public static readonly string[] PlayMap0 = { "wait 3.5", "click Map Btn", "wait 1.2", "click Easy Tab", "click Map Btn 0" };

	public static string[] Then(string[] first, params string[] more) { return first.Concat(more).ToArray(); }

	/// <summary>A data folder whose database a first run made, then changed by the given SQL.</summary>
	public static GameRun Prepared(params string[] sql)
	{
		var game = Play("wait 3.5", "quit");
		foreach (string s in sql) game.Db(s);
		return game;
	}

	/// <summary>Runs the game once on these commands; the output of this run replaces the last one.</summary>
	public GameRun Run(params string[] commands) { return RunWith(null, commands); }

	public GameRun RunWith(string cmServer, params string[] commands)
	{
		var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
		};
		info.Environment["GAME_DATA_DIR"] = Dir;
		info.Environment["CM_SERVER"] = cmServer ?? "127.0.0.1:9";
		using var p = Process.Start(info);
		var err = p.StandardError.ReadToEndAsync();
		var output = p.StandardOutput.ReadToEndAsync();
		p.StandardInput.Write(string.Join("\n", commands) + "\n");
		p.StandardInput.Close();
		Assert.True(p.WaitForExit(120000), "the game did not end");
		Output = output.Result + err.Result;
		Assert.DoesNotContain("[error]", Output); // an exception in a message or coroutine
		return this;
	}

	/// <summary>The text a `show` printed last for that name.</summary>
	public string Text(string name)
	{
		string line = Output.Split('\n').LastOrDefault(l => l.StartsWith(name + ": "));
		return line?.Substring(name.Length + 2).Trim();
	}

	public int Count(string line) { return Output.Split('\n').Count(l => l.Trim() == line); }

	public object Db(string sql)
	{
		using var c = new SqliteConnection("Data Source=" + Path.Combine(Dir, "db.sqlite3") + ";Pooling=False");
		c.Open();
		using var cmd = c.CreateCommand();
		cmd.CommandText = sql;
		return cmd.ExecuteScalar();
	}

	public string Pref(string key)
	{
		string line = File.ReadAllLines(Path.Combine(Dir, "PlayerPrefs.txt")).FirstOrDefault(l => l.StartsWith(key + "="));
		return line?.Substring(key.Length + 1);
	}
}
