/*
 * Serves one master record type keyed by PN_TP_CODE, with a name and remarks, stored as
 * PNTPCDMEntity through the inherited Trans. Initialize must run after the inherited ZZLiveBlock,
 * Trans and ZZLOGON_ID are set, because it copies them into the helper objects that every later
 * call uses. Search, Retrieves, AddNew, Update and Delete first check document rights for
 * "UID02213A" and report problems by adding LogisticException entries to the passed entity, which
 * they return instead of throwing. Search fills a grid from a named query, Retrieves steps through
 * records one at a time, and the write methods run Verify and add data-level permission filters
 * before touching storage.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
	public class UID02213AM : BLogic
	{
		/// <summary>
		/// Used as the tag on every ZZTrace.Debug call in Retrieves.
		/// </summary>
		private const string ZFILE_NAME = "UID02213AM";
		private const string IXLELIN_EDITION = "MIN";

		CriteriaRetrieve objRetrieveEntity;
		List<EntityObject> objEntityContainer;
		/// <summary>
		/// Retrieves, Update and Delete each replace this shared field, so it only holds the
		/// condition built by the latest of those calls.
		/// </summary>
		Condition objCondition;

		/// <summary>
		/// These helpers are created with the instance but get no transaction until Initialize
		/// runs.
		/// </summary>
		ZZDefault           objDefault       = new ZZDefault();
		ZZDataPermission    _DataPermission  = new ZZDataPermission();
		ZZDocsPermission    _DocsPermission  = new ZZDocsPermission();
		ZZSetting           _Setting         = new ZZSetting();
		XConvert            _Convert         = new XConvert();

		public UID02213AM()
		{
			// The defaults lookup uses the same document code that the permission checks pass to
			// AccessRight.
			objDefault.UID_CODE		= "UID02213A";
		}

		/// <summary>
		/// Call this before any other method, since the helpers read Trans and the logon id from
		/// the fields set here.
		/// </summary>
		public void Initialize()
		{
			objDefault.ZZLiveBlock  = this.ZZLiveBlock;
			objDefault.Trans        = this.Trans;
			objDefault.ZZLOGON_ID   = this.ZZLOGON_ID;

			_Convert.ZZLiveBlock    = this.ZZLiveBlock;
			_Convert.Trans          = this.Trans;

			_DataPermission.ZZLiveBlock = this.ZZLiveBlock;
			_DataPermission.Trans       = this.Trans;
			_DataPermission.TABLE_NAME  = "PNTPCDM";
			_DataPermission.ZZLOGON_ID  = this.ZZLOGON_ID;
			// Data access rights for PNTPCDM are worked out once here; AddNew repeats the call
			// just before it reads ACCESS_AUTH.
			_DataPermission.DataAccessRight();

			_DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
			_DocsPermission.Trans       = this.Trans;

			_Setting.ZZLOGON_ID     = this.ZZLOGON_ID;
			_Setting.Trans          = this.Trans;
		}

		/// <summary>
		/// PN_TP_CODE must not be null, because Trim is called on it before any check. New errors
		/// are added after any already on the entity, and none are removed.
		/// </summary>
		public UID02213AE Verify(UID02213AE _Entity)
		{
			// The trimmed code is written back, so callers and later steps see it without
			// surrounding spaces.
			_Entity.PN_TP_CODE = _Entity.PN_TP_CODE.Trim();

			if (Util.IsNullOrEmpty(_Entity.PN_TP_CODE))
			{
				_Entity.Exceptions.Add(new LogisticException("PN_TP_CODE", "DataMiss", ""));
			}

			if (Util.IsNullOrEmpty(_Entity.PN_TP_NAME01))
			{
				_Entity.Exceptions.Add(new LogisticException("PN_TP_NAME01", "DataMiss", ""));
			}

			return _Entity;
		}


	 	/// <summary>
	 	/// The returned list is new, but it holds the same entity objects, each changed in place by
	 	/// the single-entity Verify.
	 	/// </summary>
	 	public List<UID02213AE> Verify(List<UID02213AE> _Entitys)
		{
			List<UID02213AE> _Entitys_V = new List<UID02213AE>();

			foreach (UID02213AE _Entity in _Entitys)
			{
			    _Entitys_V.Add(Verify(_Entity));
			}

			return _Entitys_V;
		}

		/// <summary>
		/// Each field is passed with its current value, and whatever getDefault returns replaces
		/// it.
		/// </summary>
		public UID02213AE Default(UID02213AE _Entity)
		{
			_Entity.PN_TP_CODE = objDefault.getDefault("PN_TP_CODE", _Entity.PN_TP_CODE);
			_Entity.PN_TP_NAME01 = objDefault.getDefault("PN_TP_NAME01", _Entity.PN_TP_NAME01);
			_Entity.PN_TP_RMKS = objDefault.getDefault("PN_TP_RMKS", _Entity.PN_TP_RMKS);

			return _Entity;
		}

	 	public List<UID02213AE> Default(List<UID02213AE> _Entitys)
		{
			List<UID02213AE> _Entitys_V = new List<UID02213AE>();

			foreach (UID02213AE _Entity in _Entitys)
			{
			    _Entitys_V.Add(Default(_Entity));
			}

			return _Entitys_V;
		}

		/// <summary>
		/// Builds a grid of rows from query "QID02213A", filtered by the event's T1/V1, T2/V2 and
		/// T3/V3 pairs, and tags each row with an encoded primary-key string.
		/// </summary>
		public UID02213AE Search(XEventArgs objEventArgs, UID02213AE _Entity)
		{
			if (!_DocsPermission.AccessRight("UID02213A", ZZLOGON_ID, "ACCESS"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02213A", "NotAccessRight", ""));
				return _Entity;
			}
			ZZSQLStatement oZZSQLStatement  = new ZZSQLStatement();
			oZZSQLStatement.Trans           = this.Trans;
			oZZSQLStatement.UID_CODE        = "UID02213A";
		    oZZSQLStatement.ZZLiveBlock     = this.ZZLiveBlock;
			// The statement is limited to one row more than Top, while QueryRows below is given
			// Top itself; for Top 50 the statement allows 51.
			oZZSQLStatement.Restrict        = objEventArgs.Top + 1;
			oZZSQLStatement.Process("QID02213A");

			ZZQLite objQLite         = oZZSQLStatement.oZZQLite;
			objQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
			objQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
			objQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
			objQLite.Make();

		    QueryRows objQueryRows   = new QueryRows(this.Trans);
		    objQueryRows.CommandText = objQLite.SQLStatement;
		    objQueryRows.Top         = objEventArgs.Top;
			objQueryRows.Open();

			Wxf objWxf = new Wxf();
			// Grid columns are declared in AttributeMappings order, and the row loop reads result
			// columns by position in that same order.
			objWxf.XDeclareStart();

		    foreach(AttributeMapping ColumnMapping in objQLite.AttributeMappings)
            {
			    objWxf.XDeclare(ColumnMapping);
            }

			objWxf.XDeclareFinal();

			ZZCOLUMN objCOLUMN       = new ZZCOLUMN();
			objCOLUMN.Trans          = this.Trans;

		    while (!objQueryRows.EOF)
		    {
				String PK_DATA = "";            
				objWxf.AddNew();

				int i = 0;
		        foreach(AttributeMapping ColumnMapping in objQLite.AttributeMappings)
                {
			        object objObject = objQueryRows[i];
			        objWxf[ColumnMapping.Name]	= objObject;
			        // Loads the metadata for this mapping's table and column, so PK_COLUMN_BIT
			        // below describes the current column.
			        objCOLUMN.getDefault(ColumnMapping.TableName, ColumnMapping.ColumnName);

			        if (objCOLUMN.PK_COLUMN_BIT)
			        {
				        if (PK_DATA != "") { PK_DATA += "|"; }
                        // Each key column adds Base64 of "name=value", joined with "|"; a single
                        // key PN_TP_CODE with value A1 gives the Base64 of "PN_TP_CODE=A1".
                        PK_DATA += ZZGeneral.Base64Encoder(ColumnMapping.ColumnName + "=" + objObject);
			        }
			        i++;
                }
                objWxf.PK_DATA  = PK_DATA;
				objWxf.Update();
				objQueryRows.MoveNext();
		    }
		    objQueryRows.Close();

			_Entity.Wxf    = objWxf;

			return _Entity;
		}

		/// <summary>
		/// Picks one record according to UDEF_CODE, and copies the first row found onto the entity
		/// or adds an end-of-data error.
		/// </summary>
		public UID02213AE Retrieves(XEventArgs objEventArgs, UID02213AE _Entity)
		{
			if (!_DocsPermission.AccessRight("UID02213A", ZZLOGON_ID, "ACCESS"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02213A", "NotAccessRight", ""));
				return _Entity;
			}

			CriteriaRetrieve objRetrieve = new CriteriaRetrieve(typeof(PNTPCDMEntity));
			objRetrieve.Top         = objEventArgs.Top;
			objCondition            = objRetrieve.NewCondition();

			// The ZZOrderByAsc setting, read with a "YES" fallback, sets the normal sort
			// direction; LAST and PREV reverse it so that the row wanted comes first.
			bool bAscending			= _Setting.getBoolean("ZZOrderByAsc", "YES");

			switch (objEventArgs.UDEF_CODE)
			{
			case "FIRST"    : objRetrieve.OrderBy("PN_TP_CODE", bAscending);
				break;
			case "LAST"     : objRetrieve.OrderBy("PN_TP_CODE", !bAscending);
				break;
			// P_DATA, when not empty, is used as the starting key instead of the current code.
			// Ascending from current "B": condition > "B", sorted ascending, so the first row is
			// the next key, e.g. "C".
			case "NEXT"     : if (_Entity.P_DATA == "")
				{
					if (bAscending) objCondition.GreaterThan("PN_TP_CODE", _Entity.PN_TP_CODE);
					else objCondition.LessThan("PN_TP_CODE", _Entity.PN_TP_CODE);
				}
				else
				{
					if (bAscending) objCondition.GreaterThan("PN_TP_CODE", _Entity.P_DATA);
					else objCondition.LessThan("PN_TP_CODE", _Entity.P_DATA);
				}
				objRetrieve.OrderBy("PN_TP_CODE", bAscending);
				break;
			// The comparison runs the other way and the sort is reversed, so the first row is the
			// nearest key before the current one.
			case "PREV"     : if (bAscending)
				{
					objCondition.LessThan("PN_TP_CODE", _Entity.PN_TP_CODE);
				}
				else
				{
					objCondition.GreaterThan("PN_TP_CODE", _Entity.PN_TP_CODE);
				}
				objRetrieve.OrderBy("PN_TP_CODE", !bAscending);
				break;
			case "CANCEL"   : objRetrieve.OrderBy("PN_TP_CODE", bAscending);
				break;
			case "LOOKUP"   : ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
			    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);
			    string LOOKUP_COLUMN_NAME	= objEventArgs.Data["LOOKUP_COLUMN_NAME"];
			    string LOOKUP_DATA			= objEventArgs.Data["LOOKUP_DATA"];
                // Names are separated by ";"; after the appended ";" Split also yields a trailing
                // empty name, and IsEntityColumn lets empty names through.
                LOOKUP_COLUMN_NAME += ";";
                foreach(string COLUMN_NAME in LOOKUP_COLUMN_NAME.Split(';'))
                {
    				if (!IsEntityColumn(COLUMN_NAME))
    				{
    					continue;
    				}
    				// When the event carries more than one data entry, each column's expression
    				// goes into its own sub-condition; otherwise it is added to the main
    				// condition.
    				if (objEventArgs.Data.Count > 1)
    				{
					Condition objSubCondition = objCondition.NewCondition();
					objSubCondition.Expression(COLUMN_NAME, LOOKUP_DATA);
    				}
    				else
    				{
					objCondition.Expression(COLUMN_NAME, LOOKUP_DATA);
    				}
                }
				objRetrieve.OrderBy("PN_TP_CODE", bAscending);
				break;
			// An empty code adds no filter, so the first record in sort order is returned.
			case "ACTIVETAB": if (_Entity.PN_TP_CODE != "") objCondition.Equals("PN_TP_CODE", _Entity.PN_TP_CODE);
				objRetrieve.OrderBy("PN_TP_CODE", bAscending);
			    break;
			default         : if (_Entity.PN_TP_CODE != "") objCondition.Equals("PN_TP_CODE", _Entity.PN_TP_CODE);
				objRetrieve.OrderBy("PN_TP_CODE", bAscending);
			    break;
			}

			// The data permission filter is added after every branch, so it narrows navigation,
			// lookup and plain retrieves alike.
			_DataPermission.AccessCondition(objCondition);

			List<PNTPCDMEntity> objEntitys = Trans.RetrieveEntitys<PNTPCDMEntity>(objRetrieve);
			ZZTrace.Debug(ZFILE_NAME, "...123456...[" + objEntitys.Count);

			// With no rows, NEXT reports DataEOF, PREV DataBOF, and FIRST or LAST DataBlank;
			// LOOKUP leaves the entity as it was; ACTIVETAB returns at once; CANCEL marks the
			// entity Verified.
			if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
			{
				_Entity.Exceptions.Add(new LogisticException("PN_TP_CODE", "DataEOF", "DataEOF"));
				return _Entity;
			}
			else if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
			{
				_Entity.Exceptions.Add(new LogisticException("PN_TP_CODE", "DataBOF", "DataBOF"));
				return _Entity;
			}
			else if (objEntitys.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
			{
				_Entity.Exceptions.Add(new LogisticException("PN_TP_CODE", "DataBlank", "DataBlank"));
				return _Entity;
			}
			else if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
			{
			}
			else if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
			{
				return _Entity;
			}
			else if (objEntitys.Count == 0)
			{
				if (objEventArgs.UDEF_CODE == "CANCEL") _Entity.DATA_STATUS_CODE = "Verified";
			}
			else
			{
				// Only the first row is used, which is why the sort direction above decides the
				// result.
				PNTPCDMEntity objEntity = objEntitys[0];
				// Debug logging is switched on whenever a record is found.
				ZZTrace.IXLELIN_DEBUG_LOG								= true;

				_Entity.PN_TP_CODE                                  = objEntity.PN_TP_CODE;
				_Entity.PN_TP_NAME01                                = objEntity.PN_TP_NAME01;
				_Entity.PN_TP_RMKS                                  = objEntity.PN_TP_RMKS;
				_Entity.UZADD_DATE                                  = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
				_Entity.UZADD_USER                                  = objEntity.ZADD_USER;
				_Entity.UZCHG_DATE                                  = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
				_Entity.UZCHG_USER                                  = objEntity.ZCHG_USER;
				_Entity.USECURITY_CODE1                             = objEntity.ZSECURITY_CODE1;
				_Entity.USECURITY_CODE2                             = objEntity.ZSECURITY_CODE2;
				_Entity.USECURITY_CODE3                             = objEntity.ZSECURITY_CODE3;
				_Entity.USECURITY_CODE4                             = objEntity.ZSECURITY_CODE4;
				_Entity.USECURITY_CODE5                             = objEntity.ZSECURITY_CODE5;
				_Entity.USECURITY_CODE6                             = objEntity.ZSECURITY_CODE6;
				_Entity.DATA_STATUS_CODE                            = "Verified";
			}

			return _Entity;
		}

		/// <summary>
		/// Steps run in this order: rights check, Verify, duplicate-key check, audit and security
		/// stamping, then save. The first failure returns with its exception.
		/// </summary>
		public UID02213AE AddNew(UID02213AE _Entity)
		{
			if (!_DocsPermission.AccessRight("UID02213A", ZZLOGON_ID, "ADDNEW"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02213A", "NotAddnewRight", ""));
				return _Entity;
			}

			_Entity.ATVT_CODE               = "ADDNEW";
			_Entity                         = Verify(_Entity);
			if (_Entity.Exceptions.Count > 0)
			{
				return _Entity;
			}
			PNTPCDMEntity objEntity  = new PNTPCDMEntity();

			objEntity.PN_TP_CODE			= _Entity.PN_TP_CODE;
			// The key is loaded into this same instance, and Verified is true when a stored row
			// already has that code.
			Trans.RetrieveEntity(objEntity);
			if (objEntity.Verified)
			{
				_Entity.Exceptions.Add(new LogisticException("PN_TP_CODE", "DataExist", _Entity.PN_TP_CODE));
				return _Entity;
			}

			// The lookup instance is reused as the new record, so any fields the lookup loaded
			// stay unless they are overwritten below.
			objEntity.ZADD_DATE                     = DateTime.Now;
			objEntity.ZADD_USER                     = ZZLOGON_ID;
			_DataPermission.TABLE_NAME				= "PNTPCDM";
			// Rights are computed again so ACCESS_AUTH matches the current user and table before
			// its values are copied.
			_DataPermission.DataAccessRight();
			objEntity.ZSECURITY_CODE1               = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
			objEntity.ZSECURITY_CODE2               = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
			objEntity.ZSECURITY_CODE3               = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
			objEntity.ZSECURITY_CODE4               = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
			objEntity.ZSECURITY_CODE5               = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			objEntity.ZSECURITY_CODE6               = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			objEntity.ZSECURITY_RIGHT               = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
			_Entity.UZADD_DATE                     = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
			_Entity.UZADD_USER                     = objEntity.ZADD_USER;
			// ZCHG_DATE and ZCHG_USER are not set on insert, so these return fields show whatever
			// the new entity already holds.
			_Entity.UZCHG_DATE                     = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
			_Entity.UZCHG_USER                     = objEntity.ZCHG_USER;
			_Entity.USECURITY_CODE1                = objEntity.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2                = objEntity.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3                = objEntity.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4                = objEntity.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5                = objEntity.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6                = objEntity.ZSECURITY_CODE6;

			objEntity.PN_TP_CODE                    = _Entity.PN_TP_CODE;
			objEntity.PN_TP_NAME01                  = _Entity.PN_TP_NAME01;
			objEntity.PN_TP_RMKS                    = _Entity.PN_TP_RMKS;


			// The entity is marked Verified only after SaveChanges returns.
			Trans.SaveChanges(objEntity);
			_Entity.DATA_STATUS_CODE    = "Verified";

			return _Entity;
		}

		public UID02213AE Update(UID02213AE _Entity)
		{
			if (!_DocsPermission.AccessRight("UID02213A", ZZLOGON_ID, "UPDATE"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02213A", "NotUpdateRight", ""));
				return _Entity;
			}


			_Entity.ATVT_CODE               = "UPDATE";
			// A code that is exactly empty gets a DataMiss entry here, before Verify trims the
			// code and runs its own checks.
			if (_Entity.PN_TP_CODE == "")
			{
				_Entity.Exceptions.Add(new LogisticException("PN_TP_CODE", "DataMiss", ""));
			}
			_Entity                         = Verify(_Entity);
			if (_Entity.Exceptions.Count > 0)
			{
				return _Entity;
			}
			objRetrieveEntity           = new CriteriaRetrieve(typeof(PNTPCDMEntity));
			objCondition                = objRetrieveEntity.NewCondition();
			objCondition.Equals("PN_TP_CODE", _Entity.PN_TP_CODE);


			// The permission filter narrows the match, so a record the user may not update reads
			// as not found.
			_DataPermission.UpdateCondition(objCondition);

			EntityObject _EntityObject  = Trans.RetrieveEntity(objRetrieveEntity);
			if (_EntityObject != null)
			{
				PNTPCDMEntity objEntity = (PNTPCDMEntity)_EntityObject;
				// A missing result and an unverified one both give DataNotFd.
				if (objEntity.Verified)
				{
					objEntity.ZCHG_DATE                     = DateTime.Now;
					objEntity.ZCHG_USER                     = ZZLOGON_ID;

					// The code is written back with the same value it was matched on, so the key
					// does not change.
					objEntity.PN_TP_CODE                    = _Entity.PN_TP_CODE;
					objEntity.PN_TP_NAME01                  = _Entity.PN_TP_NAME01;
					objEntity.PN_TP_RMKS                    = _Entity.PN_TP_RMKS;
					Trans.SaveChanges(objEntity);
					// Audit and security fields are copied back after the save, so the caller sees
					// the new change date and user.
					_Entity.UZADD_DATE                     = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
					_Entity.UZADD_USER                     = objEntity.ZADD_USER;
					_Entity.UZCHG_DATE                     = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
					_Entity.UZCHG_USER                     = objEntity.ZCHG_USER;
					_Entity.USECURITY_CODE1                = objEntity.ZSECURITY_CODE1;
					_Entity.USECURITY_CODE2                = objEntity.ZSECURITY_CODE2;
					_Entity.USECURITY_CODE3                = objEntity.ZSECURITY_CODE3;
					_Entity.USECURITY_CODE4                = objEntity.ZSECURITY_CODE4;
					_Entity.USECURITY_CODE5                = objEntity.ZSECURITY_CODE5;
					_Entity.USECURITY_CODE6                = objEntity.ZSECURITY_CODE6;
					_Entity.DATA_STATUS_CODE              = "Verified";
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("PN_TP_CODE", "DataNotFd",""));
				}
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("PN_TP_CODE", "DataNotFd",""));
			}
			return _Entity;
		}

		/// <summary>
		/// Unlike Update, this does not run Verify; only an exactly empty code is rejected before
		/// the lookup.
		/// </summary>
		public UID02213AE Delete(UID02213AE _Entity)
		{
			if (!_DocsPermission.AccessRight("UID02213A", ZZLOGON_ID, "DELETE"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02213A", "NotDeleteRight", ""));
				return _Entity;
			}

			_Entity.ATVT_CODE               = "DELETE";
			if (_Entity.PN_TP_CODE == "")
			{
				_Entity.Exceptions.Add(new LogisticException("PN_TP_CODE", "DataMiss", ""));
				return _Entity;
			}
			objRetrieveEntity           = new CriteriaRetrieve(typeof(PNTPCDMEntity));
			objCondition                = objRetrieveEntity.NewCondition();
			objCondition.Equals("PN_TP_CODE", _Entity.PN_TP_CODE);

			// The delete permission filter narrows the match, so a record outside the user's
			// delete rights gives DataNotFd.
			_DataPermission.DeleteCondition(objCondition);

			EntityObject _EntityObject   = Trans.RetrieveEntity(objRetrieveEntity);
			if (_EntityObject != null)
			{
				if (_EntityObject.Verified)
				{
					// A successful delete leaves DATA_STATUS_CODE and the entity's fields as they
					// were.
					Trans.DeleteEntity(_EntityObject);
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("PN_TP_CODE", "DataNotFd",""));
					return _Entity;
				}
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("PN_TP_CODE", "DataNotFd",""));
			}
			return _Entity;
		}

		/// <summary>
		/// Returns the entity unchanged, with no rights check and no handling of the event.
		/// </summary>
		public UID02213AE UserDefine(XEventArgs objEventArgs, UID02213AE _Entity)
		{
			return _Entity;
		}

		/// <summary>
		/// Null or blank names return true; any other name must match a public instance property of
		/// PNTPCDMEntity, ignoring case, so "pn_tp_name01" matches PN_TP_NAME01.
		/// </summary>
		private static bool IsEntityColumn(string COLUMN_NAME)
		{
			string sName = (COLUMN_NAME ?? "").Trim();
			if (sName == "")
			{
				return true;
			}
			return typeof(PNTPCDMEntity).GetProperty(sName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) != null;
		}
	}
}
