/*
 * Gives each test a fresh SQLite database and the helpers that reach it. Fresh must run first,
 * because Connection builds its path from the DataDirectory value that Fresh sets. Exec and Scalar
 * run parameterised SQL on short-lived connections. Logic wires up the business object the way the
 * page does. Page runs one full request (OnInit, Process, Render) and returns the HTML, which
 * Value then reads.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;

using Mono.Data.Sqlite;
using Xunit;

using Dot.StreamObject;
using Ixlelin.UserPanel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UID02213A.Tests
{
	/// <summary>
	/// A fresh database made from the two SQL files, and the ways the program joins the screen to it.
	/// </summary>
	public static class TestDb
	{
		public static void Fresh()
		{
			// A new folder each call, so no test can see the database file of an earlier one.
			string sFolder = Path.Combine(Path.GetTempPath(), "UID02213A-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(sFolder);
			AppDomain.CurrentDomain.SetData("DataDirectory", sFolder);
			// Clears any context left by an earlier Page call, which sets HttpContext.Current.
			HttpContext.Current = null;
			string sBin = AppDomain.CurrentDomain.BaseDirectory;
			// The two scripts run as one batch, framework.sql first, to create the tables and seed
			// rows in the new file.
			Exec(File.ReadAllText(Path.Combine(sBin, "framework.sql")) + File.ReadAllText(Path.Combine(sBin, "UID02213A.sql")));
		}

		private static SqliteCommand Command(SqliteConnection objConnection, string sSQL, object[] objValues)
		{
			// The connection is opened here, but the caller's using block owns it and closes it.
			objConnection.Open();
			SqliteCommand objCommand = objConnection.CreateCommand();
			objCommand.CommandText = sSQL;
			for (int i = 0; i < objValues.Length; i++)
			{
				// Parameters are named by position. In "VALUES (@P0, @P1)", @P0 takes objValues[0]
				// and @P1 takes objValues[1].
				objCommand.Parameters.AddWithValue("@P" + i, objValues[i]);
			}
			return objCommand;
		}

		private static SqliteConnection Connection()
		{
			return new SqliteConnection("Data Source=" + AppDomain.CurrentDomain.GetData("DataDirectory") + "/UID02213A.db");
		}

		public static void Exec(string sSQL, params object[] objValues)
		{
			using (SqliteConnection objConnection = Connection())
			{
				Command(objConnection, sSQL, objValues).ExecuteNonQuery();
			}
		}

		public static object Scalar(string sSQL, params object[] objValues)
		{
			using (SqliteConnection objConnection = Connection())
			{
				return Command(objConnection, sSQL, objValues).ExecuteScalar();
			}
		}

		public static void AddRow(string PN_TP_CODE, string PN_TP_NAME01, int ZSECURITY_RIGHT = 50)
		{
			// AddRow("A", "Alpha") stores remarks "remarks of A" and a security right of 50 unless
			// another value is given.
			Exec("INSERT INTO PNTPCDM (PN_TP_CODE, PN_TP_NAME01, PN_TP_RMKS, ZSECURITY_RIGHT) VALUES (@P0, @P1, @P2, @P3)",
				PN_TP_CODE, PN_TP_NAME01, "remarks of " + PN_TP_CODE, ZSECURITY_RIGHT);
		}

		/// <summary>
		/// The business object as the page joins it: Trans, ZZLiveBlock, ZZLOGON_ID, then Initialize().
		/// </summary>
		public static UID02213AM Logic(StreamContext Trans, string ZZLOGON_ID = "DEMO")
		{
			UID02213AM objLogic = new UID02213AM();
			objLogic.Trans = Trans;
			objLogic.ZZLiveBlock = "DEMO";
			objLogic.ZZLOGON_ID = ZZLOGON_ID;
			objLogic.Initialize();
			return objLogic;
		}

		public static HttpSessionStateContainer NewSession()
		{
			return new HttpSessionStateContainer(Guid.NewGuid().ToString("N"), new SessionStateItemCollection(), new HttpStaticObjectsCollection(),
				20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
		}

		/// <summary>
		/// One request to the page, its fields in the query string, driven as the host drives it.
		/// </summary>
		public static string Page(string sQuery, HttpSessionStateContainer objSession = null)
		{
			StringWriter objOutput = new StringWriter();
			HttpContext objContext = new HttpContext(new HttpRequest("", "http://127.0.0.1/UID02213A.ashx", sQuery), new HttpResponse(objOutput));
			// A new session is made for each call unless the caller passes one, so state carries
			// between requests only when the same session is reused.
			SessionStateUtility.AddHttpSessionStateToContext(objContext, objSession ?? NewSession());
			HttpContext.Current = objContext;
			UID02213AUI objPage = new UID02213AUI();
			// The host's order: read the request, run the event, then draw the page.
			objPage.OnInit(objContext);
			objPage.Process();
			StringWriter objHtml = new StringWriter();
			objPage.Render(new System.Web.UI.HtmlTextWriter(objHtml));
			return objHtml.ToString();
		}

		/// <summary>
		/// The value of the named input in the page, or null.
		/// </summary>
		public static string Value(string sHtml, string sName)
		{
			// Finds the first input or textarea whose name is exactly sName. sName goes into the
			// pattern unescaped. Group 1 is the tag name and group 2 is a textarea's text up to
			// the next '<'.
			Match objTag = Regex.Match(sHtml, "<(input|textarea)[^>]*name=\"" + sName + "\"[^>]*>([^<]*)");
			if (!objTag.Success)
			{
				return null;
			}
			Match objValue = Regex.Match(objTag.Value, "value=\"([^\"]*)\"");
			// The page HTML-encodes values, so they are decoded here. For example, value="A &amp;
			// B" gives "A & B".
			return HttpUtility.HtmlDecode(objTag.Groups[1].Value == "textarea" ? objTag.Groups[2].Value : objValue.Groups[1].Value);
		}
	}
}
