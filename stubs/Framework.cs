// Stand-in for the maker's framework (namespace Ixlelin.Framework): its services, each reading
// its table of stubs/framework.sql, with only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.Web;

using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;

namespace Ixlelin.Framework
{
	/// <summary>
	/// A logon's rights on a screen: ACCESS, ADDNEW, UPDATE, DELETE, SECURITY_CODE.
	/// </summary>
	public class ZZDocsPermission
	{
		public string ZZLiveBlock = "";
		public StreamContext Trans;

		public bool AccessRight(string UID_CODE, string LOGON_ID, string RIGHT_CODE)
		{
			return Trans.Select("SELECT 1 FROM ZZDOCSRIGHT WHERE LOGON_ID = @P0 AND UID_CODE = @P1 AND RIGHT_CODE = @P2",
				LOGON_ID, UID_CODE, RIGHT_CODE).Count > 0;
		}
	}

	/// <summary>
	/// A logon's security codes and right on a table; rows above the right are not seen.
	/// </summary>
	public class ZZDataPermission
	{
		public string ZZLiveBlock = "";
		public StreamContext Trans;
		public string TABLE_NAME = "";
		public string ZZLOGON_ID = "";
		public VContexts ACCESS_AUTH = new VContexts();

		public void DataAccessRight()
		{
			ACCESS_AUTH = new VContexts();
			foreach (Dictionary<string, object> objRow in Trans.Select("SELECT * FROM ZZDATARIGHT WHERE LOGON_ID = @P0 AND TABLE_NAME = @P1", ZZLOGON_ID, TABLE_NAME))
			{
				for (int i = 1; i <= 6; i++)
				{
					ACCESS_AUTH["SECURITY_CODE" + i] = Convert.ToString(objRow["SECURITY_CODE" + i]);
				}
				ACCESS_AUTH["SECURITY_RIGHT"] = Convert.ToString(objRow["SECURITY_RIGHT"]);
			}
		}

		public void AccessCondition(Condition objCondition)
		{
			objCondition.AddTerm("ZSECURITY_RIGHT", "<=", ACCESS_AUTH.getInteger("SECURITY_RIGHT"));
		}

		public void UpdateCondition(Condition objCondition)
		{
			AccessCondition(objCondition);
		}

		public void DeleteCondition(Condition objCondition)
		{
			AccessCondition(objCondition);
		}
	}

	public class ZZSetting
	{
		public StreamContext Trans;
		public string ZZLOGON_ID = "";

		/// <summary>
		/// The setting read as YES, Y, TRUE or 1; the default when there is no row.
		/// </summary>
		public bool getBoolean(string SETTING_NAME, string sDefault)
		{
			List<Dictionary<string, object>> objRows = Trans.Select("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_NAME = @P0", SETTING_NAME);
			return VContexts.IsTrue(objRows.Count > 0 ? Convert.ToString(objRows[0]["SETTING_VALUE"]) : sDefault);
		}
	}

	public class ZZDefault
	{
		public string UID_CODE = "";
		public string ZZLiveBlock = "";
		public StreamContext Trans;
		public string ZZLOGON_ID = "";

		/// <summary>
		/// The value when not empty, else the screen's default for the column, else "".
		/// </summary>
		public string getDefault(string COLUMN_NAME, string sValue)
		{
			if (!string.IsNullOrEmpty(sValue))
			{
				return sValue;
			}
			List<Dictionary<string, object>> objRows = Trans.Select("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @P0 AND COLUMN_NAME = @P1", UID_CODE, COLUMN_NAME);
			return objRows.Count > 0 ? Convert.ToString(objRows[0]["DEFAULT_VALUE"]) : "";
		}
	}

	public class ZZCaptions
	{
		private Dictionary<string, string> _Captions = new Dictionary<string, string>();

		public string DbName = "";

		public void LoadCaption()
		{
			StreamContext Trans = new StreamContext(DbName);
			try
			{
				foreach (Dictionary<string, object> objRow in Trans.Select("SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
				{
					_Captions[objRow["UID_CODE"] + "|" + objRow["LABEL_ID"]] = Convert.ToString(objRow["CAPTION"]);
				}
			}
			finally
			{
				Trans.Close();
			}
		}

		/// <summary>
		/// The caption, or the label itself when there is none.
		/// </summary>
		public string Caption(string UID_CODE, string LABEL_ID)
		{
			string sCaption;
			return _Captions.TryGetValue(UID_CODE + "|" + LABEL_ID, out sCaption) ? sCaption : LABEL_ID;
		}
	}

	/// <summary>
	/// Makes oZZQLite from the columns of a query in ZZUSQL.
	/// </summary>
	public class ZZSQLStatement
	{
		public StreamContext Trans;
		public string UID_CODE = "";
		public string ZZLiveBlock = "";
		public int Restrict = 0;
		public ZZQLite oZZQLite;

		public void Process(string USQL_CODE)
		{
			oZZQLite = new ZZQLite();
			oZZQLite.Trans = Trans;
			oZZQLite.Restrict = Restrict;
			foreach (Dictionary<string, object> objRow in Trans.Select("SELECT TABLE_NAME, COLUMN_NAME FROM ZZUSQL WHERE USQL_CODE = @P0 ORDER BY ORDINAL", USQL_CODE))
			{
				AttributeMapping objMapping = new AttributeMapping();
				objMapping.TableName = Convert.ToString(objRow["TABLE_NAME"]);
				objMapping.ColumnName = Convert.ToString(objRow["COLUMN_NAME"]);
				objMapping.Name = objMapping.ColumnName;
				oZZQLite.AttributeMappings.Add(objMapping);
			}
		}
	}

	/// <summary>
	/// A query over the columns of AttributeMappings, with "contains" clauses whose values travel to
	/// QueryRows as parameters held by Trans.
	/// </summary>
	public class ZZQLite
	{
		private List<string> _Clauses = new List<string>();
		private Dictionary<string, object> _Parameters = new Dictionary<string, object>();

		public StreamContext Trans;
		public int Restrict = 0;
		public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();
		public string SQLStatement = "";

		private static string Column(AttributeMapping objMapping)
		{
			return Mapping.Quote(objMapping.TableName) + "." + Mapping.Quote(objMapping.ColumnName);
		}

		/// <summary>
		/// The query column named TABLE.COLUMN or COLUMN, or null.
		/// </summary>
		private AttributeMapping Find(string sName)
		{
			foreach (AttributeMapping objMapping in AttributeMappings)
			{
				if (string.Equals(sName.Trim(), objMapping.TableName + "." + objMapping.ColumnName, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(sName.Trim(), objMapping.ColumnName, StringComparison.OrdinalIgnoreCase))
				{
					return objMapping;
				}
			}
			return null;
		}

		/// <summary>
		/// ZZLOOKUP_ANY_COLUMN: any of the ';'-separated columns contains the text; else the one
		/// column does. Blank columns or text, or names that are not query columns, add nothing.
		/// </summary>
		public void AddXWhereClause(string sKind, string sColumns, string sText)
		{
			if (string.IsNullOrEmpty(sColumns) || string.IsNullOrEmpty(sText))
			{
				return;
			}
			string[] COLUMNS = sKind == "ZZLOOKUP_ANY_COLUMN" ? sColumns.Split(';') : new string[] { sColumns };
			string sParameter = "@Q" + _Parameters.Count;
			List<string> TERMS = new List<string>();
			foreach (string sColumn in COLUMNS)
			{
				AttributeMapping objMapping = Find(sColumn);
				if (objMapping != null)
				{
					TERMS.Add("instr(" + Column(objMapping) + ", " + sParameter + ") > 0");
				}
			}
			if (TERMS.Count > 0)
			{
				_Clauses.Add("(" + string.Join(" OR ", TERMS) + ")");
				_Parameters[sParameter] = sText;
			}
		}

		public string Make()
		{
			List<string> COLUMNS = new List<string>();
			List<string> TABLES = new List<string>();
			foreach (AttributeMapping objMapping in AttributeMappings)
			{
				COLUMNS.Add(Column(objMapping));
				if (!TABLES.Contains(Mapping.Quote(objMapping.TableName)))
				{
					TABLES.Add(Mapping.Quote(objMapping.TableName));
				}
			}
			SQLStatement = "SELECT " + string.Join(", ", COLUMNS) + " FROM " + string.Join(", ", TABLES);
			if (_Clauses.Count > 0)
			{
				SQLStatement += " WHERE " + string.Join(" AND ", _Clauses);
			}
			SQLStatement += " ORDER BY " + COLUMNS[0];
			if (Restrict > 0)
			{
				SQLStatement += " LIMIT " + Restrict;
			}
			Trans.Parameters = new Dictionary<string, object>(_Parameters);
			return SQLStatement;
		}
	}

	public class ZZCOLUMN
	{
		public StreamContext Trans;
		public bool PK_COLUMN_BIT = false;

		/// <summary>
		/// Loads the column's definition: PK_COLUMN_BIT, whether it is in the table's primary key.
		/// </summary>
		public void getDefault(string TABLE_NAME, string COLUMN_NAME)
		{
			PK_COLUMN_BIT = Trans.IsKeyColumn(TABLE_NAME, COLUMN_NAME);
		}
	}

	/// <summary>
	/// The sign-in stand-in: a live block names a logon in ZZLIVEBLOCK; an unknown block is empty.
	/// </summary>
	public class XLiveManagement
	{
		private static XLiveManagement _Instance = new XLiveManagement();

		public string DbName = "";

		public static XLiveManagement getInstance()
		{
			return _Instance;
		}

		public VContexts this[string ZZLiveBlock]
		{
			get
			{
				VContexts objLogon = new VContexts();
				StreamContext Trans = new StreamContext(DbName);
				try
				{
					foreach (Dictionary<string, object> objRow in Trans.Select("SELECT LOGON_ID, LOGON_LANG FROM ZZLIVEBLOCK WHERE LIVE_BLOCK = @P0", ZZLiveBlock))
					{
						objLogon["LOGON_ID"] = Convert.ToString(objRow["LOGON_ID"]);
						objLogon["LOGON_LANG"] = Convert.ToString(objRow["LOGON_LANG"]);
					}
				}
				finally
				{
					Trans.Close();
				}
				return objLogon;
			}
		}
	}

	/// <summary>
	/// The user-defined fields of a screen, a VContexts a row of ZZCDF, by ORDINAL.
	/// </summary>
	public class ZZCDF
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public List<VContexts> ZZCDFS = new List<VContexts>();

		public void Process()
		{
			ZZCDFS = new List<VContexts>();
			foreach (Dictionary<string, object> objRow in Trans.Select("SELECT * FROM ZZCDF WHERE UID_CODE = @P0 ORDER BY ORDINAL", UID_CODE))
			{
				VContexts objCDF = new VContexts();
				foreach (KeyValuePair<string, object> objColumn in objRow)
				{
					objCDF[objColumn.Key] = Convert.ToString(objColumn.Value);
				}
				ZZCDFS.Add(objCDF);
			}
		}
	}

	/// <summary>
	/// The page's status fields: the value set, else the request's, else "". Window writes each
	/// of them back as a hidden field.
	/// </summary>
	public class XStatus : AComponent
	{
		private HttpContext _Context;

		internal Dictionary<string, string> Values = new Dictionary<string, string>();

		public override void OnInit(HttpContext objHttpContext)
		{
			_Context = objHttpContext;
		}

		private string Request(string sName)
		{
			return _Context == null ? null : _Context.Request[sName];
		}

		public string this[string sName]
		{
			get
			{
				if (sName == "IsPostBack")
				{
					return Request("ZZEventArgs") != null ? "1" : "";
				}
				if (!Values.ContainsKey(sName))
				{
					Values[sName] = Request(sName) ?? "";
				}
				return Values[sName];
			}
			set { Values[sName] = value ?? ""; }
		}
	}

	/// <summary>
	/// The screen's tab: its WebPanels, kept in the session.
	/// </summary>
	public class dbTab
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public WebPanels Panels;

		public void Create()
		{
			HttpContext objContext = HttpContext.Current;
			if (objContext == null || objContext.Session == null)
			{
				Panels = new WebPanels();
				return;
			}
			Panels = objContext.Session["WebPanels"] as WebPanels;
			if (Panels == null)
			{
				Panels = new WebPanels();
				objContext.Session["WebPanels"] = Panels;
			}
		}
	}

	/// <summary>
	/// The toolbar: the BASIC buttons when BTNS_CODE names BASIC.
	/// </summary>
	public class dbToolbar
	{
		public string BTNS_CODE = "";
		public string UID_CODE = "";
		public StreamContext Trans;
		public string DATA_STATUS_CODE = "";
		public WebBTNS XWebBTNS = new WebBTNS();

		public void Process()
		{
			XWebBTNS = new WebBTNS();
			if (Array.IndexOf(BTNS_CODE.Split(';'), "BASIC") >= 0)
			{
				XWebBTNS.AddBasic();
			}
		}
	}

	/// <summary>
	/// Plain stand-in with the members that src/ sets.
	/// </summary>
	public class XOption
	{
		public string UID_CODE = "";
		public StreamContext Trans;
	}

	/// <summary>
	/// Plain stand-in: no field depends on another.
	/// </summary>
	public class XDepend
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public object Depends;

		public void Process()
		{
		}
	}

	/// <summary>
	/// Plain stand-in: no extra buttons are configured, so BTNS stays null.
	/// </summary>
	public class ZZBTNS
	{
		public string BTNS_CODE = "";
		public string UID_CODE = "";
		public string BTN_CLASS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public string DATA_STATUS_CODE = "";
		public StreamContext Trans;
		public object BTNS;

		public void Process()
		{
		}
	}
}
