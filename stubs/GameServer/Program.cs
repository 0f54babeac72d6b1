// A stand-in for the game's server (PHP scripts in front of MySQL), for running the game here.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;
using MySqlConnector;
using Newtonsoft.Json;

// The client reaches it through the HTTP proxy setting: requests arrive in proxy form for the game's
// hosts, and the script name (last path segment) picks the answer. Given SQL runs as the client wrote
// it; the reply is a JSON array of rows, each {"Column":"value",...} (read by MSWResultParser).
public static class GameServer
{
	public const string DefaultDb = "Server=127.0.0.1;Port=3306;User ID=game;Password=game;Database=compass2012";

	static string connectionString;

	public static int Main()
	{
		string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8123";
		// mswdatabase (compass2012, cynelor, gamedb2012) is ignored: the client's SQL names no other
		// schema, so every statement runs in compass2012.
		MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder(Environment.GetEnvironmentVariable("GAME_DB") ?? DefaultDb);
		builder.Database = "compass2012";
		builder.AllowUserVariables = true;
		builder.AllowLoadLocalInfile = false;
		connectionString = builder.ConnectionString;

		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://*:" + port + "/");
		listener.Start();
		using PosixSignalRegistration onInt = PosixSignalRegistration.Create(PosixSignal.SIGINT, Stop(listener));
		using PosixSignalRegistration onTerm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, Stop(listener));
		Console.WriteLine("GameServer listening on port " + port);
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception) when (!listener.IsListening)
			{
				break;
			}
			try
			{
				Handle(context);
			}
			catch (Exception e)
			{
				Console.WriteLine("  reply failed: " + e.Message);
			}
		}
		Console.WriteLine("GameServer stopped");
		return 0;
	}

	static Action<PosixSignalContext> Stop(HttpListener listener)
	{
		return signal =>
		{
			signal.Cancel = true;
			listener.Stop();
		};
	}

	static void Handle(HttpListenerContext context)
	{
		string script = Path.GetFileName(context.Request.Url.AbsolutePath);
		NameValueCollection form = new NameValueCollection();
		if (context.Request.HasEntityBody)
		{
			using StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8);
			form = HttpUtility.ParseQueryString(reader.ReadToEnd(), Encoding.UTF8);
		}
		string statement = form["mswstatement"] ?? string.Empty;
		Console.WriteLine(script + " " + (statement.Length > 120 ? statement.Substring(0, 120) : statement));
		int status = 200;
		string body;
		try
		{
			List<Dictionary<string, string>> rows = Answer(script, form);
			if (rows == null)
			{
				status = 404;
				body = "not found: " + script;
			}
			else
			{
				body = JsonConvert.SerializeObject(rows);
			}
		}
		catch (Exception e)
		{
			status = 500;
			body = e.Message;
			Console.WriteLine("  error: " + e.Message);
		}
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		context.Response.StatusCode = status;
		context.Response.ContentType = status == 200 ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	// The rows to answer, or null for an unknown script.
	static List<Dictionary<string, string>> Answer(string script, NameValueCollection form)
	{
		string statement = form["mswstatement"];
		switch (script)
		{
			case "getnowtime.php":
				return OneRow("DateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
			case "selectuserwrapper.php":
				using (MySqlConnection connection = Open())
				{
					return OneRow("UserCount", Text(new MySqlCommand(statement, connection).ExecuteScalar()));
				}
			case "createselectuser.php":
				using (MySqlConnection connection = Open())
				{
					new MySqlCommand(statement, connection).ExecuteNonQuery();
					// The client never makes the user's score row; the end-game and profile UPDATEs need it.
					MySqlCommand score = new MySqlCommand("INSERT IGNORE INTO AP_ScoreTableInfo (UserID, UniqueName) SELECT UserID, UniqueName FROM AP_UserBaseTableInfo WHERE UniqueName = @name", connection);
					score.Parameters.AddWithValue("@name", form["mswuniquedata"]);
					score.ExecuteNonQuery();
					MySqlCommand id = new MySqlCommand("SELECT UserID FROM AP_UserBaseTableInfo WHERE UniqueName = @name", connection);
					id.Parameters.AddWithValue("@name", form["mswuniquedata"]);
					return OneRow("UserAutoID", Text(id.ExecuteScalar()));
				}
			case "getdatabasetableinfo.php":
			case "test.php":
				using (MySqlConnection connection = Open())
				{
					return Rows(new MySqlCommand(statement, connection));
				}
			case "selectupdatequerywrapper.php":
				using (MySqlConnection connection = Open())
				{
					new MySqlCommand(statement, connection).ExecuteNonQuery();
					return new List<Dictionary<string, string>>();
				}
			case "sendfriendmessage.php":
				using (MySqlConnection connection = Open())
				{
					MySqlCommand first = new MySqlCommand(statement, connection);
					first.ExecuteNonQuery();
					if (!string.IsNullOrEmpty(form["mswstatement1"]))
					{
						new MySqlCommand(form["mswstatement1"], connection).ExecuteNonQuery();
					}
					return OneRow("InviteCountID", first.LastInsertedId.ToString(CultureInfo.InvariantCulture));
				}
			default:
				return null;
		}
	}

	static MySqlConnection Open()
	{
		MySqlConnection connection = new MySqlConnection(connectionString);
		connection.Open();
		return connection;
	}

	static List<Dictionary<string, string>> OneRow(string column, string value)
	{
		return new List<Dictionary<string, string>> { new Dictionary<string, string> { { column, value } } };
	}

	static List<Dictionary<string, string>> Rows(MySqlCommand command)
	{
		List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
		using MySqlDataReader reader = command.ExecuteReader();
		while (reader.Read())
		{
			Dictionary<string, string> row = new Dictionary<string, string>();
			for (int i = 0; i < reader.FieldCount; i++)
			{
				row[reader.GetName(i)] = Text(reader.GetValue(i));
			}
			rows.Add(row);
		}
		return rows;
	}

	// NULL as "", DATETIME as "yyyy-MM-dd HH:mm:ss", anything else invariant.
	static string Text(object value)
	{
		if (value == null || value is DBNull)
		{
			return string.Empty;
		}
		if (value is DateTime time)
		{
			return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}
