/*
 * Handles the events of one PNTPCDM panel. OnInit initializes the view and copies its DbName,
 * event args and status into the base class. Process then opens a writable StreamContext on that
 * DbName, hands it to the model and runs base.Process, and rolls back on any exception. Each
 * handler passes the view's entity to a model method. When the result is successful, the handler
 * commits (except OnRetrieve and OnUserDef) and replaces the view's entity and status codes. The
 * view always receives the result's exception list. Render reads view values back before writing
 * HTML.
 */
using System;

using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;

namespace Ixlelin.UserPanel
{
    public class UID02213AUI : BaseAction
    {

        /// <summary>
        /// Tag passed as the source to every ZZTrace call in this class.
        /// </summary>
        private const string ZFILE_NAME = "UID02213AC";
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// One instance is shared by OnRetrieve and OnUserDef and is never reset. UDEF_CODE,
        /// Events, STATUS_CODE, Sender and the Data entries keep whatever the last call set.
        /// </summary>
        private XEventArgs _XEventArgs = new XEventArgs();

        private UID02213AM _UID02213AM = new UID02213AM();
        private Ixlelin.Framework.UI.WebLookup objWebLookup = new Ixlelin.Framework.UI.WebLookup();
        private Ixlelin.Framework.UI.WebOption objWebOption = new Ixlelin.Framework.UI.WebOption();
        private Ixlelin.Framework.UI.WebCellsPanel oWebWxfPanel = new Ixlelin.Framework.UI.WebCellsPanel();
        private Ixlelin.Framework.ZZCaptions _Captions = new Ixlelin.Framework.ZZCaptions();
        private UID02213AV _UID02213AV = new UID02213AV();

        public UID02213AUI()
            : base()
        {
        }

        /// <summary>
        /// cDefined_Code decides how the key or lookup is prepared before Retrieves runs. Any other
        /// code, such as "NEXT" from OnDelete, skips preparation and retrieves with the view's
        /// current entity.
        /// </summary>
        public override void OnRetrieve(string cDefined_Code)
        {
            _XEventArgs.UDEF_CODE = cDefined_Code;
            UID02213AE UID02213AE = _UID02213AV.Entity;
            string sUNION_QUERY;
            Spliter cSPLITTER;

            if (cDefined_Code == "LOOKUP")
            {
                // Three lookup cases: a named column, the marker "ZZLOOKUP_ANY_COLUMN", or an
                // empty option. Each one saves the lookup text and column under panel "UID02213A"
                // so ACTIVETAB can restore them.
                if (_UID02213AV.ZZWebOption != "")
                {
                    if (_UID02213AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
                    {
                        this._XEventArgs.Data["LOOKUP_DATA"] = _UID02213AV.ZZLookup;
                        this._XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02213AV.ZZWebOption;

                        _UID02213AV.ZZPanels["UID02213A", "lookup"] = _UID02213AV.ZZLookup;
                        _UID02213AV.ZZPanels["UID02213A", "column"] = _UID02213AV.ZZWebOption;
                    }
                    else
                    {
                        // Builds the searched columns with a leading separator:
                        // ";PNTPCDM.PN_TP_CODE;PNTPCDM.PN_TP_NAME01;PNTPCDM.PN_TP_RMKS". The panel
                        // stores only the marker, so a restored tab re-enters this branch.
                        sUNION_QUERY = "";
                        sUNION_QUERY += ";" + "PNTPCDM" + "." + "PN_TP_CODE";
                        sUNION_QUERY += ";" + "PNTPCDM" + "." + "PN_TP_NAME01";
                        sUNION_QUERY += ";" + "PNTPCDM" + "." + "PN_TP_RMKS";

                        this._XEventArgs.Data["LOOKUP_DATA"] = _UID02213AV.ZZLookup;
                        this._XEventArgs.Data["LOOKUP_COLUMN_NAME"] = sUNION_QUERY;

                        _UID02213AV.ZZPanels["UID02213A", "lookup"] = _UID02213AV.ZZLookup;
                        _UID02213AV.ZZPanels["UID02213A", "column"] = "ZZLOOKUP_ANY_COLUMN";
                    }
                }
                else
                {
                    // With no column chosen the lookup runs on PN_TP_CODE.
                    this._XEventArgs.Data["LOOKUP_DATA"] = _UID02213AV.ZZLookup;
                    this._XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "PN_TP_CODE";

                    // The column saved here is the empty option, so a restored tab falls back into
                    // this same branch.
                    _UID02213AV.ZZPanels["UID02213A", "lookup"] = _UID02213AV.ZZLookup;
                    _UID02213AV.ZZPanels["UID02213A", "column"] = _UID02213AV.ZZWebOption;
                }
            }
            else if (cDefined_Code == "PICKUP")
            {
                // Splits ZZEventOpts into entries on '|' and key/value on '=' with DecodeBase64
                // set. The value under key PN_TP_CODE becomes the entity key.
                cSPLITTER = new Spliter(_UID02213AV.ZZEventOpts);
                cSPLITTER.Separator = '|';
                cSPLITTER.Separatorb = '=';
                cSPLITTER.DecodeBase64 = true;
                cSPLITTER.Split();
                UID02213AE.PN_TP_CODE = cSPLITTER["PN_TP_CODE"];
            }
            else if (cDefined_Code == "ACTIVETAB")
            {
                // Restores the lookup text and column saved by the LOOKUP branch, plus the stage,
                // view status and key, from panel "UID02213A".
                _UID02213AV.ZZLookup = _UID02213AV.ZZPanels["UID02213A", "lookup"];
                _UID02213AV.ZZWebOption = _UID02213AV.ZZPanels["UID02213A", "column"];
                _UID02213AV.ZZEventStage = _UID02213AV.ZZPanels["UID02213A", "stage"];
                this.oWebWxfPanel.VIEW_STATUS = _UID02213AV.ZZPanels.getVContexts("UID02213A", "view_status");

                UID02213AE.PN_TP_CODE = _UID02213AV.ZZPanels["UID02213A", "XPN_TP_CODE"];
            }

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");
            // Retrieves runs for every code, including ones no branch above handles.
            UID02213AE UID02213AE1 = _UID02213AM.Retrieves(_XEventArgs, UID02213AE);

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + UID02213AE1.DATA_STATUS_CODE);
            
            foreach ( LogisticException XLogisticException in UID02213AE1.Exceptions )
            {
                ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + XLogisticException.Name + " - "
                                                                   + XLogisticException.Logistic + " - "
                                                                   + XLogisticException.Refx );
            }

            ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + UID02213AE1.Exceptions.Count );

            ZZTrace.Debug(ZFILE_NAME, UID02213AE1.PN_TP_CODE);

            // In both branches, the view's entity and status codes change only when the result
            // reads "Verified". Otherwise the view keeps its previous entity.
            if (cDefined_Code == "LOOKUP")
            {
                if (UID02213AE1.DATA_STATUS_CODE == "Verified")
                {
                    _UID02213AV.Entity = UID02213AE1;
                    _UID02213AV.ZZVIEW_STATUS_CODE = _UID02213AV.ZZEventStatus;
                    _UID02213AV.ZZVIEW_STAGEU_CODE = _UID02213AV.ZZEventStage;
                }
            }
            else
            {
                if (UID02213AE1.DATA_STATUS_CODE == "Verified")
                {
                    _UID02213AV.Entity = UID02213AE1;
                    _UID02213AV.ZZVIEW_STATUS_CODE = _UID02213AV.ZZEventStatus;
                    _UID02213AV.ZZVIEW_STAGEU_CODE = _UID02213AV.ZZEventStage;
                }
            }

            // Runs regardless of status, replacing the view's exception list with the retrieve
            // result's.
            _UID02213AV.Exceptions = UID02213AE1.Exceptions;

        }

        /// <summary>
        /// Commits only when the model returns no exceptions. Otherwise nothing is committed and
        /// the view keeps its entity while showing the exceptions.
        /// </summary>
        public override void OnDefault()
        {

          UID02213AE UID02213AE = _UID02213AM.Default(_UID02213AV.Entity);

          if (UID02213AE.Exceptions.Count == 0)
          {
              base.Trans.Commit();
              _UID02213AV.Entity = UID02213AE;
              _UID02213AV.ZZVIEW_STATUS_CODE = _UID02213AV.ZZEventStatus;
              _UID02213AV.ZZVIEW_STAGEU_CODE = _UID02213AV.ZZEventStage;
          }

        _UID02213AV.Exceptions = UID02213AE.Exceptions;

        }

        /// <summary>
        /// Same commit-on-success pattern as OnDefault, with each returned exception traced before
        /// the check.
        /// </summary>
        public override void OnUpdate()
        {

            UID02213AE UID02213AE = _UID02213AM.Update(_UID02213AV.Entity);

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + UID02213AE.DATA_STATUS_CODE);

            foreach (LogisticException XLogisticException in UID02213AE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + XLogisticException.Name + " - "
                                                                   + XLogisticException.Logistic + " - "
                                                                   + XLogisticException.Refx);
            }

            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + UID02213AE.Exceptions.Count);

            if (UID02213AE.Exceptions.Count == 0)
          {
              base.Trans.Commit();
              _UID02213AV.Entity = UID02213AE;
              _UID02213AV.ZZVIEW_STATUS_CODE = _UID02213AV.ZZEventStatus;
              _UID02213AV.ZZVIEW_STAGEU_CODE = _UID02213AV.ZZEventStage;
          }

        _UID02213AV.Exceptions = UID02213AE.Exceptions;

        }

        /// <summary>
        /// Same pattern as OnUpdate, using the model's AddNew.
        /// </summary>
        public override void OnAddNew()
        {

            UID02213AE UID02213AE = _UID02213AM.AddNew(_UID02213AV.Entity);

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + UID02213AE.DATA_STATUS_CODE);

            foreach (LogisticException XLogisticException in UID02213AE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + XLogisticException.Name + " - "
                                                                   + XLogisticException.Logistic + " - "
                                                                   + XLogisticException.Refx);
            }

            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + UID02213AE.Exceptions.Count);

            if (UID02213AE.Exceptions.Count == 0)
          {
              base.Trans.Commit();
              _UID02213AV.Entity = UID02213AE;
              _UID02213AV.ZZVIEW_STATUS_CODE = _UID02213AV.ZZEventStatus;
              _UID02213AV.ZZVIEW_STAGEU_CODE = _UID02213AV.ZZEventStage;
          }

        _UID02213AV.Exceptions = UID02213AE.Exceptions;

        }

        /// <summary>
        /// After a successful delete and commit, OnRetrieve("NEXT") runs with the view entity that
        /// still holds the deleted record's key. The status codes are then set whether or not that
        /// retrieve was verified. The final assignment overwrites the exceptions OnRetrieve stored
        /// with the delete's own list.
        /// </summary>
        public override void OnDelete()
        {

            UID02213AE UID02213AE = _UID02213AM.Delete(_UID02213AV.Entity);

          if (UID02213AE.Exceptions.Count == 0)
          {
              base.Trans.Commit();
              OnRetrieve("NEXT");
              _UID02213AV.ZZVIEW_STATUS_CODE = _UID02213AV.ZZEventStatus;
              _UID02213AV.ZZVIEW_STAGEU_CODE = _UID02213AV.ZZEventStage;
          }

        _UID02213AV.Exceptions = UID02213AE.Exceptions;

        }

        /// <summary>
        /// Passes the action, defined code and current view status to the model through the shared
        /// event args. Unlike the other write handlers, this one does not call Commit.
        /// </summary>
        public override void OnUserDef(string cAction_Code, string cDefined_Code)
        {
            _XEventArgs.UDEF_CODE = cDefined_Code;
            _XEventArgs.Events = cAction_Code;
            _XEventArgs.STATUS_CODE = _UID02213AV.ZZVIEW_STATUS_CODE;

            // Same name as the panel key used with ZZPanels in OnRetrieve.
            _XEventArgs.Sender = "UID02213A";

            UID02213AE UID02213AE = _UID02213AM.UserDefine(_XEventArgs, _UID02213AV.Entity);

          if (UID02213AE.Exceptions.Count == 0)
          {
              _UID02213AV.Entity = UID02213AE;
              _UID02213AV.ZZVIEW_STATUS_CODE = _UID02213AV.ZZEventStatus;
              _UID02213AV.ZZVIEW_STAGEU_CODE = _UID02213AV.ZZEventStage;

              ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
          }

        _UID02213AV.Exceptions = UID02213AE.Exceptions;

        }

        /// <summary>
        /// Order matters. The context is created from base.DbName, which OnInit sets. The model
        /// receives the context and ZZLiveBlock before Initialize. Only then does base.Process run.
        /// </summary>
        public override void Process()
        {
          try
          {
              Trans = new StreamContext(base.DbName);
              Trans.Writeable = true;

              _UID02213AM.Trans = this.Trans;
              _UID02213AM.ZZLiveBlock = _UID02213AV.ZZLiveBlock;
              _UID02213AM.Initialize();
              
              base.Process();
              ZZTrace.Debug(ZFILE_NAME, "Process");
          }
          catch (LogisticException exc)
          {
                // A LogisticException is added as is, and a failed rollback is traced rather than
                // rethrown.
                _UID02213AV.Exceptions.Add(exc);

                ZZTrace.Error(ZFILE_NAME, exc);
             
                try
                {
                   Trans.RollBack(); 
                }
                catch ( Exception e )
                {
                   ZZTrace.Error(ZFILE_NAME, e);
                }
            
          }
          catch (Exception exc)
          {
                // Other exceptions are wrapped as a LogisticException named "UID02213A" carrying
                // the message. A failed rollback here is silently ignored.
                _UID02213AV.Exceptions.Add(new LogisticException("UID02213A", exc.Message, ""));

                ZZTrace.Error(ZFILE_NAME, exc);
             
                try
                {
                   Trans.RollBack(); 
                }
                catch
                {
                }
          }
          finally
          {
                // Runs after success or either catch, so the context is closed on every path that
                // reaches the try.
                Trans.Close();
                ZZTrace.Debug(ZFILE_NAME, "Finally");
          }
        }

        /// <summary>
        /// The view must be initialized from the HTTP context before its DbName, event args, status
        /// and logon id are copied. setValue runs last.
        /// </summary>
        public override void OnInit(System.Web.HttpContext objHttpContext)
        {
          this._UID02213AV.OnInit(objHttpContext);
          base.DbName = this._UID02213AV.DbName;
          base.ZZEventArgs = this._UID02213AV.ZZEventArgs;
          base.ZZVIEW_STATUS_CODE = this._UID02213AV.ZZVIEW_STATUS_CODE;
          this._UID02213AM.ZZLOGON_ID = _UID02213AV.ZZLOGON_ID;
          

          _UID02213AV.setValue();
        }

        /// <summary>
        /// getValue runs before Render, so the view's values are gathered before HTML is written.
        /// </summary>
        public override void Render(System.Web.UI.HtmlTextWriter objTextWriter)
        {
          this._UID02213AV.getValue();
          this._UID02213AV.Render(objTextWriter);
        }
    }
}
