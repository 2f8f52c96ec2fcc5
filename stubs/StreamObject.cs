// Stand-in for the maker's framework (namespace Dot.StreamObject): the data layer on SQLite,
// with only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Reflection;

using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
	/// <summary>
	/// Base of every entity. Verified is true once the row was read from or written to the database.
	/// </summary>
	public class EntityObject
	{
		public bool Verified;
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		public string TableName = "";
		public string ColumnName = "";
		public string Name = "";
	}

	public class LogisticException : Exception
	{
		public string Name;
		public string Logistic;
		public string Refx;

		public LogisticException(string Name, string Logistic, string Refx)
			: base(Name + " " + Logistic + " " + Refx)
		{
			this.Name = Name;
			this.Logistic = Logistic;
			this.Refx = Refx;
		}
	}

	/// <summary>
	/// Trace to standard error. Debug lines are written only while IXLELIN_DEBUG_LOG is true.
	/// </summary>
	public static class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG = false;

		public static void Debug(string ZFILE_NAME, string sText)
		{
			if (IXLELIN_DEBUG_LOG)
			{
				Console.Error.WriteLine("DEBUG " + ZFILE_NAME + ": " + sText);
			}
		}

		public static void Error(string ZFILE_NAME, object objError)
		{
			Console.Error.WriteLine("ERROR " + ZFILE_NAME + ": " + objError);
		}
	}

	/// <summary>
	/// Names to values; an unset name reads as "".
	/// </summary>
	public class VContexts
	{
		private Dictionary<string, string> _Values = new Dictionary<string, string>();

		public string this[string sName]
		{
			get { return getValue(sName); }
			set { _Values[sName] = value ?? ""; }
		}

		public int Count
		{
			get { return _Values.Count; }
		}

		public string getValue(string sName)
		{
			string sValue;
			return _Values.TryGetValue(sName, out sValue) ? sValue : "";
		}

		public int getInteger(string sName)
		{
			string sValue = getValue(sName).Trim();
			return sValue == "" ? 0 : int.Parse(sValue, CultureInfo.InvariantCulture);
		}

		public bool getBoolean(string sName)
		{
			return IsTrue(getValue(sName));
		}

		internal static bool IsTrue(string sValue)
		{
			switch ((sValue ?? "").Trim().ToUpperInvariant())
			{
			case "YES": case "Y": case "TRUE": case "1": return true;
			default: return false;
			}
		}
	}

	/// <summary>
	/// The app's config: Web.config under the web host, else the config file of the app domain
	/// (App.config in tests), which a request made outside a host would not reach.
	/// </summary>
	internal static class AppConfig
	{
		public static Configuration Read()
		{
			if (System.Web.Hosting.HostingEnvironment.IsHosted)
			{
				return System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration("~");
			}
			ExeConfigurationFileMap objMap = new ExeConfigurationFileMap();
			objMap.ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
			return ConfigurationManager.OpenMappedExeConfiguration(objMap, ConfigurationUserLevel.None);
		}
	}

	/// <summary>
	/// One SQLite connection to the database that the app's config names by DbName. Writeable runs
	/// the work in a transaction; what is not committed is rolled back on Close.
	/// </summary>
	public class StreamContext
	{
		private SqliteConnection _Connection;
		private SqliteTransaction _Transaction;
		private bool _Writeable = false;

		/// <summary>
		/// Values of the where clauses that ZZQLite wrote into a statement, used by QueryRows.
		/// </summary>
		internal Dictionary<string, object> Parameters = new Dictionary<string, object>();

		public StreamContext(string DbName)
		{
			ConnectionStringSettings objSettings = AppConfig.Read().ConnectionStrings.ConnectionStrings[DbName];
			if (objSettings == null)
			{
				throw new ConfigurationErrorsException("No connection string named '" + DbName + "'.");
			}
			_Connection = new SqliteConnection(objSettings.ConnectionString);
			_Connection.Open();
		}

		public bool Writeable
		{
			get { return _Writeable; }
			set { _Writeable = value; }
		}

		/// <summary>
		/// A command on this connection, inside the open transaction when Writeable.
		/// </summary>
		internal SqliteCommand Command(string sSQL, params object[] objValues)
		{
			if (_Writeable && _Transaction == null)
			{
				_Transaction = _Connection.BeginTransaction();
			}
			SqliteCommand objCommand = _Connection.CreateCommand();
			objCommand.Transaction = _Transaction;
			objCommand.CommandText = sSQL;
			for (int i = 0; i < objValues.Length; i++)
			{
				objCommand.Parameters.AddWithValue("@P" + i, objValues[i]);
			}
			return objCommand;
		}

		/// <summary>
		/// Every row of a query, each as column name to value.
		/// </summary>
		internal List<Dictionary<string, object>> Select(string sSQL, params object[] objValues)
		{
			List<Dictionary<string, object>> objRows = new List<Dictionary<string, object>>();
			using (SqliteCommand objCommand = Command(sSQL, objValues))
			using (SqliteDataReader objReader = objCommand.ExecuteReader())
			{
				while (objReader.Read())
				{
					Dictionary<string, object> objRow = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
					for (int i = 0; i < objReader.FieldCount; i++)
					{
						objRow[objReader.GetName(i)] = objReader.GetValue(i);
					}
					objRows.Add(objRow);
				}
			}
			return objRows;
		}

		public void Commit()
		{
			if (_Transaction != null)
			{
				_Transaction.Commit();
				_Transaction = null;
			}
		}

		public void RollBack()
		{
			if (_Transaction != null)
			{
				_Transaction.Rollback();
				_Transaction = null;
			}
		}

		public void Close()
		{
			RollBack();
			_Connection.Close();
		}

		/// <summary>
		/// True when the column is part of the table's primary key in the database.
		/// </summary>
		internal bool IsKeyColumn(string TABLE_NAME, string COLUMN_NAME)
		{
			return Select("SELECT 1 FROM pragma_table_info(@P0) WHERE name = @P1 COLLATE NOCASE AND pk > 0", TABLE_NAME, COLUMN_NAME).Count > 0;
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve objRetrieve) where T : EntityObject, new()
		{
			List<object> objValues = new List<object>();
			string sSQL = "SELECT " + string.Join(", ", objRetrieve.Mapping.Quoted()) + " FROM " + Mapping.Quote(objRetrieve.Mapping.TABLE_NAME);
			string sWhere = objRetrieve.Root.ToSQL(objValues);
			if (sWhere != "")
			{
				sSQL += " WHERE " + sWhere;
			}
			if (objRetrieve.OrderColumns.Count > 0)
			{
				sSQL += " ORDER BY " + string.Join(", ", objRetrieve.OrderColumns);
			}
			if (objRetrieve.Top > 0)
			{
				sSQL += " LIMIT " + objRetrieve.Top;
			}
			List<T> objEntitys = new List<T>();
			foreach (Dictionary<string, object> objRow in Select(sSQL, objValues.ToArray()))
			{
				T objEntity = new T();
				objRetrieve.Mapping.Fill(objEntity, objRow);
				objEntitys.Add(objEntity);
			}
			return objEntitys;
		}

		/// <summary>
		/// The first match, or null.
		/// </summary>
		public EntityObject RetrieveEntity(CriteriaRetrieve objRetrieve)
		{
			MethodInfo objMethod = typeof(StreamContext).GetMethod("RetrieveEntitys").MakeGenericMethod(objRetrieve.EntityType);
			System.Collections.IList objEntitys = (System.Collections.IList)objMethod.Invoke(this, new object[] { objRetrieve });
			return objEntitys.Count > 0 ? (EntityObject)objEntitys[0] : null;
		}

		/// <summary>
		/// Fills the entity by its key, and sets Verified when the row exists.
		/// </summary>
		public void RetrieveEntity(EntityObject objEntity)
		{
			Mapping objMapping = new Mapping(objEntity.GetType());
			List<string> KEYS = objMapping.Keys(this);
			List<Dictionary<string, object>> objRows = Select("SELECT " + string.Join(", ", objMapping.Quoted()) + " FROM " + Mapping.Quote(objMapping.TABLE_NAME)
				+ " WHERE " + objMapping.KeyClause(KEYS), objMapping.Values(objEntity, KEYS));
			if (objRows.Count > 0)
			{
				objMapping.Fill(objEntity, objRows[0]);
			}
		}

		/// <summary>
		/// Inserts the entity when it is not Verified, else updates it by its key.
		/// </summary>
		public void SaveChanges(EntityObject objEntity)
		{
			Mapping objMapping = new Mapping(objEntity.GetType());
			List<string> COLUMNS = new List<string>(objMapping.Columns.Keys);
			string sSQL;
			object[] objValues;
			if (!objEntity.Verified)
			{
				List<string> PARAMS = new List<string>();
				for (int i = 0; i < COLUMNS.Count; i++)
				{
					PARAMS.Add("@P" + i);
				}
				sSQL = "INSERT INTO " + Mapping.Quote(objMapping.TABLE_NAME) + " (" + string.Join(", ", objMapping.Quoted())
					+ ") VALUES (" + string.Join(", ", PARAMS) + ")";
				objValues = objMapping.Values(objEntity, COLUMNS);
			}
			else
			{
				List<string> KEYS = objMapping.Keys(this);
				List<string> SETS = new List<string>();
				for (int i = 0; i < COLUMNS.Count; i++)
				{
					SETS.Add(Mapping.Quote(COLUMNS[i]) + " = @P" + i);
				}
				sSQL = "UPDATE " + Mapping.Quote(objMapping.TABLE_NAME) + " SET " + string.Join(", ", SETS)
					+ " WHERE " + objMapping.KeyClause(KEYS, COLUMNS.Count);
				List<string> ALL = new List<string>(COLUMNS);
				ALL.AddRange(KEYS);
				objValues = objMapping.Values(objEntity, ALL);
			}
			using (SqliteCommand objCommand = Command(sSQL, objValues))
			{
				objCommand.ExecuteNonQuery();
			}
			objEntity.Verified = true;
		}

		/// <summary>
		/// Deletes the entity's row by its key.
		/// </summary>
		public void DeleteEntity(EntityObject objEntity)
		{
			Mapping objMapping = new Mapping(objEntity.GetType());
			List<string> KEYS = objMapping.Keys(this);
			using (SqliteCommand objCommand = Command("DELETE FROM " + Mapping.Quote(objMapping.TABLE_NAME) + " WHERE " + objMapping.KeyClause(KEYS),
				objMapping.Values(objEntity, KEYS)))
			{
				objCommand.ExecuteNonQuery();
			}
			objEntity.Verified = false;
		}
	}

	/// <summary>
	/// The table and columns of an entity type, from its [AttributeMapping] properties.
	/// </summary>
	internal class Mapping
	{
		public string TABLE_NAME = "";
		public Dictionary<string, PropertyInfo> Columns = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);

		public Mapping(Type objType)
		{
			foreach (PropertyInfo objProperty in objType.GetProperties())
			{
				AttributeMapping objAttribute = (AttributeMapping)Attribute.GetCustomAttribute(objProperty, typeof(AttributeMapping));
				if (objAttribute != null)
				{
					TABLE_NAME = objAttribute.TableName;
					Columns[objAttribute.ColumnName] = objProperty;
				}
			}
		}

		public static string Quote(string sName)
		{
			return "\"" + sName.Replace("\"", "\"\"") + "\"";
		}

		/// <summary>
		/// The quoted column, which must be one of the entity's.
		/// </summary>
		public string Column(string COLUMN_NAME)
		{
			if (!Columns.ContainsKey(COLUMN_NAME))
			{
				throw new ArgumentException("No column " + COLUMN_NAME + " in " + TABLE_NAME);
			}
			return Quote(COLUMN_NAME);
		}

		public List<string> Quoted()
		{
			List<string> COLUMNS = new List<string>();
			foreach (string COLUMN_NAME in Columns.Keys)
			{
				COLUMNS.Add(Quote(COLUMN_NAME));
			}
			return COLUMNS;
		}

		public List<string> Keys(StreamContext Trans)
		{
			List<string> KEYS = new List<string>();
			foreach (string COLUMN_NAME in Columns.Keys)
			{
				if (Trans.IsKeyColumn(TABLE_NAME, COLUMN_NAME))
				{
					KEYS.Add(COLUMN_NAME);
				}
			}
			return KEYS;
		}

		/// <summary>
		/// "K1 = @Pn AND K2 = @Pn+1 ...", the parameters numbered from iFirst.
		/// </summary>
		public string KeyClause(List<string> KEYS, int iFirst = 0)
		{
			List<string> TERMS = new List<string>();
			for (int i = 0; i < KEYS.Count; i++)
			{
				TERMS.Add(Quote(KEYS[i]) + " = @P" + (iFirst + i));
			}
			return string.Join(" AND ", TERMS);
		}

		/// <summary>
		/// The values to store of the named columns; DateTime.MinValue is stored as NULL.
		/// </summary>
		public object[] Values(EntityObject objEntity, List<string> COLUMNS)
		{
			List<object> objValues = new List<object>();
			foreach (string COLUMN_NAME in COLUMNS)
			{
				object objValue = Columns[COLUMN_NAME].GetValue(objEntity, null);
				if (objValue is DateTime)
				{
					DateTime dValue = (DateTime)objValue;
					objValue = dValue == DateTime.MinValue ? null : dValue.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
				}
				objValues.Add(objValue);
			}
			return objValues.ToArray();
		}

		/// <summary>
		/// Copies a row into the entity and marks it Verified; NULL reads as "", 0 or MinValue.
		/// </summary>
		public void Fill(EntityObject objEntity, Dictionary<string, object> objRow)
		{
			foreach (KeyValuePair<string, PropertyInfo> objColumn in Columns)
			{
				object objValue;
				objRow.TryGetValue(objColumn.Key, out objValue);
				Type objType = objColumn.Value.PropertyType;
				if (objValue == null || objValue is DBNull)
				{
					objValue = objType == typeof(string) ? "" : (objType == typeof(DateTime) ? (object)DateTime.MinValue : Activator.CreateInstance(objType));
				}
				else
				{
					objValue = Convert.ChangeType(objValue, objType, CultureInfo.InvariantCulture);
				}
				objColumn.Value.SetValue(objEntity, objValue, null);
			}
			objEntity.Verified = true;
		}
	}

	/// <summary>
	/// What to retrieve of an entity type: its root condition, the order and at most Top rows.
	/// </summary>
	public class CriteriaRetrieve
	{
		public int Top = 0;
		internal Type EntityType;
		internal Mapping Mapping;
		internal Condition Root;
		internal List<string> OrderColumns = new List<string>();

		public CriteriaRetrieve(Type objType)
		{
			EntityType = objType;
			Mapping = new Mapping(objType);
			Root = new Condition(Mapping);
		}

		public Condition NewCondition()
		{
			return Root;
		}

		public void OrderBy(string COLUMN_NAME, bool bAscending)
		{
			OrderColumns.Add(Mapping.Column(COLUMN_NAME) + (bAscending ? " ASC" : " DESC"));
		}
	}

	/// <summary>
	/// The terms of a condition are ANDed; its sub-conditions are ORed with each other, and that
	/// group is ANDed with the terms.
	/// </summary>
	public class Condition
	{
		private Mapping _Mapping;
		private List<string> _Terms = new List<string>();
		private List<object> _Values = new List<object>();
		private List<Condition> _SubConditions = new List<Condition>();

		internal Condition(Mapping objMapping)
		{
			_Mapping = objMapping;
		}

		/// <summary>
		/// One term "column op value"; the value becomes a parameter.
		/// </summary>
		internal void AddTerm(string COLUMN_NAME, string sOperator, object objValue)
		{
			_Terms.Add(_Mapping.Column(COLUMN_NAME) + " " + sOperator + " {0}");
			_Values.Add(objValue);
		}

		public void Equals(string COLUMN_NAME, object objValue)
		{
			AddTerm(COLUMN_NAME, "=", objValue);
		}

		public void GreaterThan(string COLUMN_NAME, object objValue)
		{
			AddTerm(COLUMN_NAME, ">", objValue);
		}

		public void LessThan(string COLUMN_NAME, object objValue)
		{
			AddTerm(COLUMN_NAME, "<", objValue);
		}

		/// <summary>
		/// The column contains the text; a blank column: any mapped column contains it.
		/// </summary>
		public void Expression(string COLUMN_NAME, string sText)
		{
			List<string> COLUMNS = new List<string>();
			if ((COLUMN_NAME ?? "").Trim() == "")
			{
				COLUMNS.AddRange(_Mapping.Quoted());
			}
			else
			{
				COLUMNS.Add(_Mapping.Column(COLUMN_NAME.Trim()));
			}
			List<string> TERMS = new List<string>();
			foreach (string COLUMN in COLUMNS)
			{
				TERMS.Add("instr(" + COLUMN + ", {0}) > 0");
			}
			_Terms.Add("(" + string.Join(" OR ", TERMS) + ")");
			_Values.Add(sText);
		}

		public Condition NewCondition()
		{
			Condition objCondition = new Condition(_Mapping);
			_SubConditions.Add(objCondition);
			return objCondition;
		}

		/// <summary>
		/// The SQL of this condition, its values appended to objValues as @Pn; "" when empty.
		/// </summary>
		internal string ToSQL(List<object> objValues)
		{
			List<string> PARTS = new List<string>();
			for (int i = 0; i < _Terms.Count; i++)
			{
				PARTS.Add(string.Format(_Terms[i], "@P" + objValues.Count));
				objValues.Add(_Values[i]);
			}
			List<string> ORS = new List<string>();
			foreach (Condition objCondition in _SubConditions)
			{
				string sSQL = objCondition.ToSQL(objValues);
				ORS.Add(sSQL == "" ? "1 = 1" : sSQL);
			}
			if (ORS.Count > 0)
			{
				PARTS.Add("(" + string.Join(" OR ", ORS) + ")");
			}
			return PARTS.Count == 0 ? "" : "(" + string.Join(" AND ", PARTS) + ")";
		}
	}

	/// <summary>
	/// Reads the rows of CommandText, with the parameters that its StreamContext holds.
	/// </summary>
	public class QueryRows
	{
		private StreamContext _Trans;
		private SqliteCommand _Command;
		private SqliteDataReader _Reader;
		private int _Read = 0;
		private bool _EOF = true;

		public string CommandText = "";
		public int Top = 0;

		public QueryRows(StreamContext Trans)
		{
			_Trans = Trans;
		}

		public void Open()
		{
			_Command = _Trans.Command(CommandText);
			foreach (KeyValuePair<string, object> objParameter in _Trans.Parameters)
			{
				_Command.Parameters.AddWithValue(objParameter.Key, objParameter.Value);
			}
			_Reader = _Command.ExecuteReader();
			_Read = 0;
			MoveNext();
		}

		public bool EOF
		{
			get { return _EOF; }
		}

		public object this[int i]
		{
			get { return _Reader.GetValue(i); }
		}

		public void MoveNext()
		{
			_EOF = (Top > 0 && _Read >= Top) || !_Reader.Read();
			_Read++;
		}

		public void Close()
		{
			if (_Reader != null) _Reader.Close();
			if (_Command != null) _Command.Dispose();
		}
	}

	/// <summary>
	/// A result table: the declared columns plus PK_DATA, the key token of each row.
	/// </summary>
	public class Wxf : DataTable
	{
		private DataRow _Row;

		public void XDeclareStart()
		{
			Rows.Clear();
			Columns.Clear();
		}

		public void XDeclare(AttributeMapping objMapping)
		{
			Columns.Add(objMapping.Name, typeof(object));
		}

		public void XDeclareFinal()
		{
			Columns.Add("PK_DATA", typeof(string));
		}

		public void AddNew()
		{
			_Row = NewRow();
		}

		public object this[string sName]
		{
			get { return _Row[sName]; }
			set { _Row[sName] = value; }
		}

		public string PK_DATA
		{
			get { return _Row["PK_DATA"].ToString(); }
			set { _Row["PK_DATA"] = value; }
		}

		public void Update()
		{
			Rows.Add(_Row);
		}
	}
}
