// Stands in for the SimpleSQL engine plugin: a working replacement on Microsoft.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SimpleSQL
{
	[AttributeUsage(AttributeTargets.Property)]
	public class PrimaryKeyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Property)]
	public class AutoIncrementAttribute : Attribute { }

	public class SimpleSQLManager : UnityEngine.MonoBehaviour
	{
		SqliteConnection db;

		SqliteConnection Db
		{
			get
			{
				if (db != null) return db;
				string dir = UnityEngine.Application.persistentDataPath;
				Directory.CreateDirectory(dir);
				string file = Path.Combine(dir, "db.sqlite3");
				if (!File.Exists(file))
				{
					// Made aside and moved in, so a failed script leaves no half-made database.
					string tmp = file + ".new";
					File.Delete(tmp);
					string script = File.ReadAllText(Path.Combine(UnityEngine.Application.streamingAssetsPath, "db.sql"));
					using (var c = new SqliteConnection("Data Source=" + tmp + ";Pooling=False"))
					{
						c.Open();
						Run(() => { using (var cmd = new SqliteCommand(script, c)) cmd.ExecuteNonQuery(); return 0; });
					}
					File.Move(tmp, file, true);
				}
				db = new SqliteConnection("Data Source=" + file + ";Pooling=False");
				db.Open();
				return db;
			}
		}

		static T Run<T>(Func<T> f)
		{
			try { return f(); }
			catch (SqliteException e) { Console.WriteLine("[sql] " + e.Message); throw; }
		}

		// Rewrites each ? outside quotes into $p0, $p1... and binds the values in order.
		SqliteCommand Command(string sql, object[] args)
		{
			var sb = new StringBuilder();
			char quote = '\0';
			int n = 0;
			foreach (char ch in sql)
			{
				if (quote != '\0') { if (ch == quote) quote = '\0'; }
				else if (ch == '\'' || ch == '"') quote = ch;
				else if (ch == '?') { sb.Append("$p").Append(n++); continue; }
				sb.Append(ch);
			}
			var cmd = new SqliteCommand(sb.ToString(), Db);
			for (int i = 0; i < (args?.Length ?? 0); i++)
				cmd.Parameters.AddWithValue("$p" + i, args[i] ?? DBNull.Value);
			return cmd;
		}

		public List<T> Query<T>(string sql, params object[] args) where T : new()
		{
			return Run(() =>
			{
				var rows = new List<T>();
				using (var cmd = Command(sql, args))
				using (var r = cmd.ExecuteReader())
					while (r.Read())
					{
						object row = new T();
						for (int i = 0; i < r.FieldCount; i++)
						{
							PropertyInfo p = typeof(T).GetProperty(r.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
							if (p == null || !p.CanWrite || r.IsDBNull(i)) continue;
							p.SetValue(row, Convert.ChangeType(r.GetValue(i), p.PropertyType, CultureInfo.InvariantCulture));
						}
						rows.Add((T)row);
					}
				return rows;
			});
		}

		public int Execute(string sql, params object[] args)
		{
			return Run(() => { using (var cmd = Command(sql, args)) return cmd.ExecuteNonQuery(); });
		}

		static PropertyInfo[] Columns(object obj)
		{
			return obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite).ToArray();
		}

		/// <summary>
		/// The id the database gives the new row is not written back to an [AutoIncrement]
		/// property, unlike the sqlite-net Insert, which sets it on the object.
		/// </summary>
		public int Insert(object obj)
		{
			var cols = Columns(obj).Where(p => !p.IsDefined(typeof(AutoIncrementAttribute))).ToArray();
			string sql = "INSERT INTO " + obj.GetType().Name + " (" + string.Join(", ", cols.Select(p => p.Name))
				+ ") VALUES (" + string.Join(", ", cols.Select(p => "?")) + ")";
			return Execute(sql, cols.Select(p => p.GetValue(obj)).ToArray());
		}

		public int UpdateTable(object obj)
		{
			var all = Columns(obj);
			var key = all.FirstOrDefault(p => p.IsDefined(typeof(PrimaryKeyAttribute)));
			if (key == null) throw new ArgumentException(obj.GetType().Name + " has no [PrimaryKey] property");
			var cols = all.Where(p => p != key).ToArray();
			string sql = "UPDATE " + obj.GetType().Name + " SET " + string.Join(", ", cols.Select(p => p.Name + " = ?"))
				+ " WHERE " + key.Name + " = ?";
			return Execute(sql, cols.Select(p => p.GetValue(obj)).Append(key.GetValue(obj)).ToArray());
		}
	}
}
