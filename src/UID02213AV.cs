/*
 * Builds and drives one web screen for records with a code, a name and remarks, plus user-defined
 * fields, permission-gated audit captions, a column lookup bar and a paged grid. OnInit must run
 * first: it reads status values from the request, creates the shared Trans context from DbName,
 * and hands Trans to almost every collaborator before assembling the form, lookup and grid into
 * oWindow. setValue copies control text into the entity, getValue copies the entity back into the
 * controls, and Render builds the toolbar, filters the grid and writes the page. _STATUS_DATA is
 * the state carried between requests: OnInit reads the view status and stage from it, and Render
 * writes them back.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Security.Cryptography;
using System.Collections.Generic;

using Dot.StreamObject;
using StreamObject = Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;

namespace Ixlelin.UserPanel
{
	public class UID02213AV
	{
		/// <summary>
		/// Tag passed to the trace calls in OnInit and Render.
		/// </summary>
		private const string ZFILE_NAME = "UID02213AV";
		/// <summary>
		/// Handed to the grid as its ZZMUKI_EDITION in OnInit.
		/// </summary>
		private const string IXLELIN_EDITION = "MIN";

		//[Publics]
		private XForm oXForm;
		//Cs' Items.
		private WebTextBox objPNTPCDM_PN_TP_CODE = new WebTextBox();
		private WebTextBox objPNTPCDM_PN_TP_NAME01 = new WebTextBox();
		private WebMemoBox objPNTPCDM_PN_TP_RMKS = new WebMemoBox();
		//Others' Items.
		private WebPanels objWebPanels = new WebPanels();
		private XEventArgs objXEventArgs = new XEventArgs();
		/// <summary>
		/// Decides in OnInit whether the audit and security captions join the form; it gets Trans
		/// there before the check.
		/// </summary>
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// Created in OnInit from DbName and shared with the converter, permission check, tab,
        /// window, settings, lookup, depends, user-defined fields, toolbars and grid, so nothing
        /// here works before OnInit.
        /// </summary>
        private StreamObject.StreamContext Trans;

		/// <summary>
		/// Keyed string store filled from the HttpContext in OnInit; setValue reads "IsPostBack"
		/// from it and Render writes the view status and stage back into it.
		/// </summary>
		private XStatus _STATUS_DATA = new XStatus();
		/// <summary>
		/// Holds the text typed into the lookup bar; Render uses it as the search value when it and
		/// the option text are both non-empty.
		/// </summary>
		private WebLookup _WebLookup  = new WebLookup();
		/// <summary>
		/// Lists the searchable columns as table.column values; its Text is the chosen entry, which
		/// Render turns into a grid filter.
		/// </summary>
		private WebOption _WebOption = new WebOption();
		private Window oWindow = new Window();
		private WebBTNS objWebBTNS = new WebBTNS();
		/// <summary>
		/// Paged grid named "Wxf", set to 15 rows per page in OnInit and filtered and processed in
		/// Render.
		/// </summary>
		private WebCellsPanel _WebCellsPanel = new WebCellsPanel();
		/// <summary>
		/// These captions join the form only when the SECURITY_CODE permission check in OnInit
		/// passes, but getValue fills their text either way.
		/// </summary>
		private WebCaption objPNTPCDM_USECURITY_CODE1 = new WebCaption();
		private WebCaption objPNTPCDM_USECURITY_CODE2 = new WebCaption();
		private WebCaption objPNTPCDM_USECURITY_CODE3 = new WebCaption();
		private WebCaption objPNTPCDM_USECURITY_CODE4 = new WebCaption();
		private WebCaption objPNTPCDM_USECURITY_CODE5 = new WebCaption();
		private WebCaption objPNTPCDM_USECURITY_CODE6 = new WebCaption();
		private WebCaption objPNTPCDM_UZADD_DATE = new WebCaption();
		private WebCaption objPNTPCDM_UZADD_USER = new WebCaption();
		private WebCaption objPNTPCDM_UZCHG_DATE = new WebCaption();
		private WebCaption objPNTPCDM_UZCHG_USER = new WebCaption();
		private WebCaption objPNTPCDM_USECURITY_RIGHT = new WebCaption();
		private WebCaption objPNTPCDM_USTAGE_CODE = new WebCaption();
		private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
		private WebCaption objPNTPCDM_XUID_CODE = new WebCaption();
		/// <summary>
		/// Receives each user-defined field control built in OnInit, in the same order they are
		/// added to the form.
		/// </summary>
		private List<Ixlelin.Framework.Business.AComponent> _ZZCDFElect = new List<Ixlelin.Framework.Business.AComponent>();

        /// <summary>
        /// Handed to the window just before it renders.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
		private string _ATVT_CODE = "";
		/// <summary>
		/// Reset to the same value at the start of OnInit.
		/// </summary>
		private string UID_CODE = "UID02213A";
		private string _DbName = "";
		/// <summary>
		/// The toolbars in Render read the entity's DATA_STATUS_CODE, not this value.
		/// </summary>
		private string _DATA_STATUS_CODE = "NONE";

		private string _LOGON_LANG = "";
		private string _ZZLiveBlock = "";
		private string _ZZEventOpts = "";
		private string _ZZVIEW_STATUS_CODE = "";
		private string _ZZVIEW_STAGEU_CODE = "";
		private string _ZZEventStatus = "";
		private string _ZZEventStage = "";
		private string _ZZEventArgs = "";
		private string _ZZLOGON_ID = "";

		private XConvert _Convert = new XConvert();
		private ZZCaptions _Captions = new ZZCaptions();

		private UID02213AE _UID02213AEntity = new UID02213AE();
        
		//Public Constructure.
		public UID02213AV()
		{
		}
		/*
		 * 獲得網頁輸入欄位值.
		 * 
		 */
		public void setValue()
		{
			// The code starts from the text box; on a first request a non-empty
			// lnk_PNTPCDM_PN_TP_CODE request value replaces it, while an empty one leaves the text
			// box value in place.
			_UID02213AEntity.PN_TP_CODE = _Convert.ToString(objPNTPCDM_PN_TP_CODE.Text);
			// An empty "IsPostBack" status value is treated as a first request, so only then can
			// the URL preset the code.
			if (_STATUS_DATA["IsPostBack"] == "")
			{

				//不是IsPostBack的狀況，先假設是URL指定的值
				if (ZZGeneral.XRequest("lnk_PNTPCDM_PN_TP_CODE") != "")
				{
					_UID02213AEntity.PN_TP_CODE = ZZGeneral.XRequest("lnk_PNTPCDM_PN_TP_CODE");
				}
			}
			// Name and remarks come only from their controls, with no URL override.
			_UID02213AEntity.PN_TP_NAME01 = _Convert.ToString(objPNTPCDM_PN_TP_NAME01.Text);
			_UID02213AEntity.PN_TP_RMKS = _Convert.ToString(objPNTPCDM_PN_TP_RMKS.Text);
		}
		
		/// <summary>
		/// Reverse of setValue; the code is also stored in the panels under "UID02213A" and
		/// "XPN_TP_CODE".
		/// </summary>
		public void getValue()
		{
			//Cs' Items.
			objWebPanels["UID02213A", "XPN_TP_CODE"] = _Convert.ToString(_UID02213AEntity.PN_TP_CODE);
			objPNTPCDM_PN_TP_CODE.Text = _Convert.ToString(_UID02213AEntity.PN_TP_CODE);
			objPNTPCDM_PN_TP_NAME01.Text = _Convert.ToString(_UID02213AEntity.PN_TP_NAME01);
			objPNTPCDM_PN_TP_RMKS.Text = _Convert.ToString(_UID02213AEntity.PN_TP_RMKS);
			//Non-Authorize Items.
			objPNTPCDM_USECURITY_CODE1.Text = _UID02213AEntity.USECURITY_CODE1;
			objPNTPCDM_USECURITY_CODE2.Text = _UID02213AEntity.USECURITY_CODE2;
			objPNTPCDM_USECURITY_CODE3.Text = _UID02213AEntity.USECURITY_CODE3;
			objPNTPCDM_USECURITY_CODE4.Text = _UID02213AEntity.USECURITY_CODE4;
			objPNTPCDM_USECURITY_CODE5.Text = _UID02213AEntity.USECURITY_CODE5;
			objPNTPCDM_USECURITY_CODE6.Text = _UID02213AEntity.USECURITY_CODE6;
			objPNTPCDM_USECURITY_RIGHT.Text = _UID02213AEntity.USECURITY_RIGHT.ToString();
			objPNTPCDM_UZADD_DATE.Text = _UID02213AEntity.UZADD_DATE;
			objPNTPCDM_UZADD_USER.Text = _UID02213AEntity.UZADD_USER;
			objPNTPCDM_UZCHG_DATE.Text = _UID02213AEntity.UZCHG_DATE;
			objPNTPCDM_UZCHG_USER.Text = _UID02213AEntity.UZCHG_USER;
		}
		
		public void OnInit(HttpContext objHttpContext)
		{

			UID_CODE = "UID02213A";
			// DbName must be set here, before the Trans context and the other collaborators below
			// are created from it.
			DbName = Ixlelin.Framework.Util.ZZGeneral.DbName();
			// Must come before the status reads below, which all depend on the store being filled
			// from the request.
			_STATUS_DATA.OnInit(objHttpContext);
			_STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
			_STATUS_DATA["ZZUSQL_CODE"] = "QID02213A";
			ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
			ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
			LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
			ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
			ZZEventStage = _STATUS_DATA["ZZEventStage"];
			ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
			ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
			ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];

			// Every collaborator below is given this one context, so it has to be created before
			// any of them.
			Trans = new StreamObject.StreamContext(DbName);

			StreamObject.ZZTrace.Debug(UID02213AV.ZFILE_NAME, "...123456...---" + ZZLiveBlock);

			XLiveManagement oMgm = XLiveManagement.getInstance();
			oMgm.DbName = DbName;
			// The live block name read from status keys the live management entry; the logon id
			// found there feeds the permission check further down.
			ZZLOGON_ID = oMgm[ZZLiveBlock].getValue("LOGON_ID");
			// The status store's language wins; the live block's language is used only when the
			// status value is empty.
			if (LOGON_LANG == "")
				LOGON_LANG = oMgm[ZZLiveBlock].getValue("LOGON_LANG");

			_Convert.ZZLiveBlock = ZZLiveBlock;
			_Convert.Trans = Trans;

			// Captions are loaded right after this block, before the first Caption lookup; any
			// lookup moved above that load would run on unloaded captions.
			_Captions = new ZZCaptions();
			_Captions.DbName = DbName;
			_DocsPermission.Trans = Trans;

			dbTab objTab = new dbTab();
			objTab.UID_CODE = UID_CODE;
			objTab.Trans = Trans;
			// Create builds the panels for this UID, which are then registered with the window.
			objTab.Create();
			objWebPanels = objTab.Panels;
			oWindow.AddPanels(objWebPanels);
			oWindow.Trans = Trans;

			oWindow.ZZLiveBlock = ZZLiveBlock;
			oWindow.LOGON_LANG = LOGON_LANG;
			
			ZZSetting oSetting = new ZZSetting();
			oSetting.Trans = Trans;





			//  [Advance Lookup.] 
			_Captions.LoadCaption();

			// The option starts in VIEW status and switches to HIDDEN only when the any-column
			// setting below is on.
			_WebOption.Name = "Txt_Quick_Field";
			_WebOption.STATUS_CODE = "VIEW";
			_WebOption.VIEW_STATUS_CODE = "VIEW";

			// When the setting reads true, an any-column entry is added first, ahead of the three
			// column entries.
			bool bANYCOL = oSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
			if (bANYCOL == true)
			{
				_WebOption.Add("ZZLOOKUP_ANY_COLUMN",  _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
				_WebOption.STATUS_CODE = "HIDDEN";
				_WebOption.VIEW_STAGEU_CODE = "HIDDEN";
			}
			// These values are table.column names; Render passes the chosen one to the grid as the
			// column to filter.
			_WebOption.Add("PNTPCDM.PN_TP_CODE",  _Captions.Caption(UID_CODE, "lbl_PN_TP_CODE"));
			_WebOption.Add("PNTPCDM.PN_TP_NAME01",  _Captions.Caption(UID_CODE, "lbl_PN_TP_NAME01"));
			_WebOption.Add("PNTPCDM.PN_TP_RMKS",  _Captions.Caption(UID_CODE, "lbl_PN_TP_RMKS"));

			// The lookup carries the option list and is registered with the window.
			_WebLookup.UGET_CODE = "QDD02213A";
			_WebLookup.Trans = Trans;
			_WebLookup.DbName = DbName;
			_WebLookup.XWebOption = _WebOption;
			oWindow.AddLookUp(_WebLookup);

			XOption objOption = new XOption();
			objOption.UID_CODE = UID_CODE;
			objOption.Trans = Trans;

			XDepend objDepend = new XDepend();
			objDepend.UID_CODE = UID_CODE;
			objDepend.Trans = Trans;

			ZZCDF objZZCDF = new ZZCDF();
			objZZCDF.UID_CODE = UID_CODE;
			objZZCDF.Trans = Trans;

			// Collects the field controls; it is added to the window only after its depends are
			// attached.
			oXForm = new XForm();
			oXForm.UID_CODE = UID_CODE;
			oXForm.DbName = DbName;

			//Cs' Items.
			objPNTPCDM_PN_TP_CODE.Name = ("Txt_PNTPCDM_PN_TP_CODE");
			objPNTPCDM_PN_TP_CODE.OnBlurEvents = "";
			objPNTPCDM_PN_TP_CODE.Length = (12);
			objPNTPCDM_PN_TP_CODE.Height = (0);
			objPNTPCDM_PN_TP_CODE.Decimal_Point = (0);
			// The code is editable only in ADDNEW status, while name and remarks below allow
			// ADDNEW and UPDATE, so an existing record's code stays fixed.
			objPNTPCDM_PN_TP_CODE.STATUS_CODE = ("ADDNEW");
			objPNTPCDM_PN_TP_CODE.Compulsory = (true);	
			objPNTPCDM_PN_TP_CODE.Caption = (_Captions.Caption(UID_CODE, "lbl_PN_TP_CODE"));
			objPNTPCDM_PN_TP_CODE.COLSPAN = (1);
			objPNTPCDM_PN_TP_CODE.ROWSPAN = (1);
			// Index orders the fields: 102000 for code, 103000 for name, 104000 for remarks, and
			// the hidden directory box at 102002 sits between code and name.
			objPNTPCDM_PN_TP_CODE.Index = (102000);
			objPNTPCDM_PN_TP_CODE.NEW_LINE = (true);
			objPNTPCDM_PN_TP_CODE.NEW_CELL = (true);
			objPNTPCDM_PN_TP_CODE.LINE_REVEAL = (false);
			oXForm.AddObject(objPNTPCDM_PN_TP_CODE);

			objPNTPCDM_PN_TP_NAME01.Name = ("Txt_PNTPCDM_PN_TP_NAME01");
			objPNTPCDM_PN_TP_NAME01.OnBlurEvents = "";
			objPNTPCDM_PN_TP_NAME01.Length = (40);
			objPNTPCDM_PN_TP_NAME01.Height = (0);
			objPNTPCDM_PN_TP_NAME01.Decimal_Point = (0);
			objPNTPCDM_PN_TP_NAME01.STATUS_CODE = ("ADDNEW,UPDATE");
			objPNTPCDM_PN_TP_NAME01.Compulsory = (true);	
			objPNTPCDM_PN_TP_NAME01.Caption = (_Captions.Caption(UID_CODE, "lbl_PN_TP_NAME01"));
			objPNTPCDM_PN_TP_NAME01.COLSPAN = (1);
			objPNTPCDM_PN_TP_NAME01.ROWSPAN = (1);
			objPNTPCDM_PN_TP_NAME01.Index = (103000);
			objPNTPCDM_PN_TP_NAME01.NEW_LINE = (true);
			objPNTPCDM_PN_TP_NAME01.NEW_CELL = (true);
			objPNTPCDM_PN_TP_NAME01.LINE_REVEAL = (false);
			oXForm.AddObject(objPNTPCDM_PN_TP_NAME01);

			objPNTPCDM_PN_TP_RMKS.Name = ("Txt_PNTPCDM_PN_TP_RMKS");
			objPNTPCDM_PN_TP_RMKS.OnBlurEvents = "";
			objPNTPCDM_PN_TP_RMKS.Length = (60);
			objPNTPCDM_PN_TP_RMKS.Height = (0);
			objPNTPCDM_PN_TP_RMKS.Decimal_Point = (0);
			objPNTPCDM_PN_TP_RMKS.STATUS_CODE = ("ADDNEW,UPDATE");
			// Remarks are the only fixed field that is not compulsory.
			objPNTPCDM_PN_TP_RMKS.Compulsory = (false);	
			objPNTPCDM_PN_TP_RMKS.Caption = (_Captions.Caption(UID_CODE, "lbl_PN_TP_RMKS"));
			objPNTPCDM_PN_TP_RMKS.COLSPAN = (1);
			objPNTPCDM_PN_TP_RMKS.ROWSPAN = (1);
			objPNTPCDM_PN_TP_RMKS.Index = (104000);
			objPNTPCDM_PN_TP_RMKS.NEW_LINE = (true);
			objPNTPCDM_PN_TP_RMKS.NEW_CELL = (true);
			objPNTPCDM_PN_TP_RMKS.LINE_REVEAL = (false);
			oXForm.AddObject(objPNTPCDM_PN_TP_RMKS);

			//CDF ...

			objZZCDF.Process();
			// Each user-defined field record produces one control; the type code picks it, and any
			// unmatched code gets a text box.
			foreach (StreamObject.VContexts oCDF in objZZCDF.ZZCDFS)
			{
				AComponent objWebCDF;
				// The control type for each user-defined field is picked from its CDF_TP_CODE.
				// Anything that matches no branch falls back to a text box.
				if (oCDF.getValue("CDF_TP_CODE") == "D")
				{
					objWebCDF = new WebDateBox();
				}
				else if (oCDF.getValue("CDF_TP_CODE") == "L")
				{
					objWebCDF = new WebCheckBox();
				}
				else if (oCDF.getValue("CDF_TP_CODE") == "N")
				{
					objWebCDF = new WebFloatBox();
				}
				else
				{
					objWebCDF = new WebTextBox();
				}
				objWebCDF.Name = ("Txt_CDF_" + oCDF.getValue("CDF_CODE"));
				// Length and decimals come from the record, while Height is fixed at 1, unlike the
				// 0 used for the fixed fields.
				objWebCDF.Length = (oCDF.getInteger("CDF_LENGTH"));
				objWebCDF.Height = (1);
				objWebCDF.Decimal_Point = ( oCDF.getInteger("DECIMAL_POINT"));

				objWebCDF.STATUS_CODE = (oCDF.getValue("STATUS_CODE"));
				// Compulsory is the inverse of COLUMN_NULLABLE, so a nullable column gives an
				// optional field.
				objWebCDF.Compulsory = (!(oCDF.getBoolean("COLUMN_NULLABLE")));
				// A non-empty LABEL_ID is looked up as a caption; otherwise CDF_NAME01 is shown as
				// it is.
				if (oCDF.getValue("LABEL_ID") != "")
					objWebCDF.Caption = (_Captions.Caption(UID_CODE, oCDF.getValue("LABEL_ID")));
				else
					objWebCDF.Caption = (oCDF.getValue("CDF_NAME01"));
				objWebCDF.COLSPAN = (1);
				objWebCDF.ROWSPAN = (1);
				// ORDINAL is used as Index, so where a user-defined field lands among 102000,
				// 103000 and 104000 depends on its stored value.
				objWebCDF.Index = (oCDF.getInteger("ORDINAL"));
				objWebCDF.NEW_LINE = (true);
				objWebCDF.NEW_CELL = (true);
				objWebCDF.LINE_REVEAL = (false);

				_ZZCDFElect.Add(objWebCDF);
				oXForm.AddObject(objWebCDF);

			}

			//Non-Authorize Items.
			if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
			{
				// These are added with AuthObject rather than AddObject; NEW_LINE is set true on
				// codes 1, 3 and 5 only, and the stage caption sets it false after the right
				// caption.
				objPNTPCDM_USECURITY_CODE1.NEW_LINE = (true);
				objPNTPCDM_USECURITY_CODE1.Name = ("Txt_PNTPCDM_USECURITY_CODE1");
				objPNTPCDM_USECURITY_CODE1.Caption = (_Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1"));
				oXForm.AuthObject(objPNTPCDM_USECURITY_CODE1);
				objPNTPCDM_USECURITY_CODE2.Name = ("Txt_PNTPCDM_USECURITY_CODE2");
				objPNTPCDM_USECURITY_CODE2.Caption = (_Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2"));
				oXForm.AuthObject(objPNTPCDM_USECURITY_CODE2);
				objPNTPCDM_USECURITY_CODE3.NEW_LINE = (true);
				objPNTPCDM_USECURITY_CODE3.Name = ("Txt_PNTPCDM_USECURITY_CODE3");
				objPNTPCDM_USECURITY_CODE3.Caption = (_Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3"));
				oXForm.AuthObject(objPNTPCDM_USECURITY_CODE3);
				objPNTPCDM_USECURITY_CODE4.Name = ("Txt_PNTPCDM_USECURITY_CODE4");
				objPNTPCDM_USECURITY_CODE4.Caption = (_Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4"));
				oXForm.AuthObject(objPNTPCDM_USECURITY_CODE4);
				objPNTPCDM_USECURITY_CODE5.NEW_LINE = (true);
				objPNTPCDM_USECURITY_CODE5.Name = ("Txt_PNTPCDM_USECURITY_CODE5");
				objPNTPCDM_USECURITY_CODE5.Caption = (_Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5"));
				oXForm.AuthObject(objPNTPCDM_USECURITY_CODE5);
				objPNTPCDM_USECURITY_CODE6.Name = ("Txt_PNTPCDM_USECURITY_CODE6");
				objPNTPCDM_USECURITY_CODE6.Caption = (_Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6"));
				oXForm.AuthObject(objPNTPCDM_USECURITY_CODE6);
				objPNTPCDM_USECURITY_RIGHT.NEW_LINE = (true);
				objPNTPCDM_USECURITY_RIGHT.Name = ("Txt_PNTPCDM_USECURITY_RIGHT");
				objPNTPCDM_USECURITY_RIGHT.Caption = (_Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT"));
				oXForm.AuthObject(objPNTPCDM_USECURITY_RIGHT);
				objPNTPCDM_USTAGE_CODE.NEW_LINE = (false);
				objPNTPCDM_USTAGE_CODE.Name = ("Txt_PNTPCDM_USTAGE_CODE");
				objPNTPCDM_USTAGE_CODE.Caption = (_Captions.Caption(UID_CODE, "lbl_USTAGE_CODE"));
				oXForm.AuthObject(objPNTPCDM_USTAGE_CODE);
				objPNTPCDM_UZADD_DATE.NEW_LINE = (true);
				objPNTPCDM_UZADD_DATE.Name = ("Txt_PNTPCDM_UZADD_DATE");
				objPNTPCDM_UZADD_DATE.Caption = (_Captions.Caption(UID_CODE, "lbl_UZADD_DATE"));
				oXForm.AuthObject(objPNTPCDM_UZADD_DATE);
				objPNTPCDM_UZADD_USER.Name = ("Txt_PNTPCDM_UZADD_USER");
				objPNTPCDM_UZADD_USER.Caption = (_Captions.Caption(UID_CODE, "lbl_UZADD_USER"));
				oXForm.AuthObject(objPNTPCDM_UZADD_USER);
				objPNTPCDM_UZCHG_DATE.NEW_LINE = (true);
				objPNTPCDM_UZCHG_DATE.Name = ("Txt_PNTPCDM_UZCHG_DATE");
				objPNTPCDM_UZCHG_DATE.Caption = (_Captions.Caption(UID_CODE, "lbl_UZCHG_DATE"));
				oXForm.AuthObject(objPNTPCDM_UZCHG_DATE);
				objPNTPCDM_UZCHG_USER.Name = ("Txt_PNTPCDM_UZCHG_USER");
				objPNTPCDM_UZCHG_USER.Caption = (_Captions.Caption(UID_CODE, "lbl_UZCHG_USER"));
				oXForm.AuthObject(objPNTPCDM_UZCHG_USER);
			}

			// The directory box joins the form in HIDDEN status regardless of permission.
			objDATA_VFS_UXDIR_CODE.Name = ("Txt_DATA_VFS_UXDIR_CODE");
			objDATA_VFS_UXDIR_CODE.Caption = (_Captions.Caption(UID_CODE, "lbl_UXDIR_CODE"));
			objDATA_VFS_UXDIR_CODE.NEW_CELL = (true);
			objDATA_VFS_UXDIR_CODE.NEW_LINE = (true);
			objDATA_VFS_UXDIR_CODE.Index = ( 102002);
			objDATA_VFS_UXDIR_CODE.STATUS_CODE = ("HIDDEN");
			oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
			// The UID caption is added whatever the permission check decides, with its text fixed
			// to "UID02213A".
			objPNTPCDM_XUID_CODE.NEW_LINE = (true);

			objPNTPCDM_XUID_CODE.Name = ("Txt_PNTPCDM_XUID_CODE");
			objPNTPCDM_XUID_CODE.Caption = (_Captions.Caption(UID_CODE, "lbl_XUID_CODE"));
			objPNTPCDM_XUID_CODE.Text = ("UID02213A");
			oXForm.AuthObject(objPNTPCDM_XUID_CODE);

			// Depends are processed and attached only after every control has been added to the
			// form.
			objDepend.Process();
			oXForm.AddXDepend(objDepend.Depends);

			oWindow.AddWebForm(oXForm);
			_WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;

			_WebCellsPanel.Name = ("Wxf");
			_WebCellsPanel.UID_CODE = ("UID02213A");
			_WebCellsPanel.USQL_CODE = ("QID02213A");

			_WebCellsPanel.STATUS_CODE = ("VIEW");
			_WebCellsPanel.IsRender = (true);
			_WebCellsPanel.DbName = DbName;
			// Grid settings are made before its OnInit, and WxfLook_Up is set after it.
			_WebCellsPanel.PageSize = (15);

			_WebCellsPanel.OnInit(objHttpContext);
			_WebCellsPanel.WxfLook_Up = (true);
			// The grid joins the window only when its USQL_CODE is non-empty.
			if (_WebCellsPanel.USQL_CODE != "")
			{
				oWindow.AddWxfPanel(_WebCellsPanel);
			}
			oWindow.DbName = DbName;
			// Window OnInit comes last, after panels, lookup, form and grid are all added.
			oWindow.OnInit(objHttpContext);

		}

		/// <summary>
		/// Relies on OnInit having set up Trans, the window, the grid and the lookup.
		/// </summary>
		public void Render(HtmlTextWriter objTextWriter)
		{
			// Panels get the grid's view status and the current stage before the toolbar is built.
			objWebPanels.setValue("UID02213A", "view_status", _WebCellsPanel.VIEW_STATUS);
			objWebPanels["UID02213A", "stage"] = ZZVIEW_STAGEU_CODE;
			
			//Toolbars.
			dbToolbar objToolBar = new dbToolbar();
			// The main toolbar comes from the "BASIC;" button set, enabled by the entity's data
			// status; it is handed to the window at AddToolBar.
			objToolBar.BTNS_CODE = "BASIC;";
			objToolBar.UID_CODE = UID_CODE;
			objToolBar.Trans = Trans;
			objToolBar.DATA_STATUS_CODE = _UID02213AEntity.DATA_STATUS_CODE;
			objToolBar.Process();
			objWebBTNS = objToolBar.XWebBTNS;

            ZZBTNS oFunBtns = new ZZBTNS();
            oFunBtns.BTNS_CODE = UID_CODE + "_FUNS;Basic_VFS";
            oFunBtns.UID_CODE = UID_CODE;
            oFunBtns.BTN_CLASS_CODE = "FUNS";
            oFunBtns.Trans = Trans;
            oFunBtns.DATA_STATUS_CODE = _UID02213AEntity.DATA_STATUS_CODE;
            oFunBtns.Process();
            if (oFunBtns.BTNS != null)
            {
            }

            ZZBTNS oBtns = new ZZBTNS();
            oBtns.BTNS_CODE = "ADVANCE;UID02213A";
            oBtns.UID_CODE = UID_CODE;
            oBtns.BTN_CLASS_CODE = "PRINT";
            oBtns.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            oBtns.Trans = Trans;
            oBtns.DATA_STATUS_CODE = _UID02213AEntity.DATA_STATUS_CODE;
            oBtns.Process();
            if (oBtns.BTNS != null)
            {
            }
			oWindow.AddToolBar(objWebBTNS);


			//Non-Authorize Items.
			objPNTPCDM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
			// Writing these back lets the next request's OnInit read the same view status and
			// stage.
			_STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
			_STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
			oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			_WebCellsPanel.Trans = Trans;
			_WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			_WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			_WebCellsPanel.ZZEventArgs = ZZEventArgs;
			// The entity's PK_DATA becomes the grid's pointer value.
			_WebCellsPanel.Pointer_Value = _UID02213AEntity.PK_DATA;
			if ((_WebCellsPanel.USQL_CODE != ""))
			{
				// The filter is added only when both a column and a search text are chosen. With
				// option "PNTPCDM.PN_TP_NAME01" and lookup "AB", the last branch calls
				// AddXWhereClause("", "PNTPCDM.PN_TP_NAME01", "AB").
				if (_WebOption.Text != "" && _WebLookup.Text != "")
				{
					// Builds ";PNTPCDM.PN_TP_CODE;PNTPCDM.PN_TP_NAME01;PNTPCDM.PN_TP_RMKS", with a
					// leading semicolon, for the any-column case.
					string sAny = "";
					sAny = sAny + ";PNTPCDM.PN_TP_CODE";
					sAny = sAny + ";PNTPCDM.PN_TP_NAME01";
					sAny = sAny + ";PNTPCDM.PN_TP_RMKS";
					StreamObject.ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);

					// An option text that already holds a semicolon is passed on as its own column
					// list in the any-column form.
					if (_WebOption.Text.IndexOf(";") >= 0)
					{
						_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
					}
					else
					{
						if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
							_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", sAny, _WebLookup.Text);
						else
							_WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);

					}
				}
			}
			// The grid is processed only after its filter, pointer and view values are set.
			_WebCellsPanel.Process();
			// The window gets the status store, an empty template, the UID and the exceptions list
			// before it renders.
			oWindow.WindowsStatus = _STATUS_DATA;
			oWindow.UID_CODE = "UID02213A";
			oWindow.Template = "";
			oWindow.Trans = Trans;
			oWindow.Exceptions = Exceptions;
            oWindow.Render(objTextWriter);

		}

		//[Advance Property...]
		public UID02213AE Entity
		{
			// Replacing the entity changes what setValue fills and what getValue and Render read.
			get { return _UID02213AEntity; }
			set { _UID02213AEntity = value; }
		}

		public string ZZLookup
		{//貸給下層程式使用
			// Setting this before Render supplies the search text for the grid filter.
			get { return _WebLookup.Text; }
			set { _WebLookup.Text = value; }
		}

		public string ZZWebOption
		{//貸給下層程式使用
			// Setting this before Render chooses the column, or the any-column entry, that the
			// filter uses.
			get { return _WebOption.Text; }
			set { _WebOption.Text = value; }
		}

		public WebPanels ZZPanels
		{//貸給下層程式使用
			// getValue and Render write the code, view status and stage into whatever instance
			// this holds.
			get { return objWebPanels; }
			set { objWebPanels = value; }
		}

		public string DbName
		{
			// Overwritten in OnInit from ZZGeneral.DbName().
			get { return _DbName; }
			set { _DbName = value; }
		}

		public string ZZLiveBlock
		{
			// Filled from the status store in OnInit; it keys the live management entry and is
			// handed to the converter and the window.
			get { return _ZZLiveBlock; }
			set { _ZZLiveBlock = value; }
		}

        public string ZZLOGON_ID
        {
            // Filled in OnInit from the live management entry and used for the SECURITY_CODE
            // permission check.
            get { return _ZZLOGON_ID; }
            set { _ZZLOGON_ID = value; }
        }

		public string ZZEventOpts
		{
			get { return _ZZEventOpts; }
			set { _ZZEventOpts = value; }
        }
        
		public string ZZVIEW_STATUS_CODE
		{
			// Read from the status store in OnInit and written back to it, and to the window and
			// grid, in Render.
			get { return _ZZVIEW_STATUS_CODE; }
			set { _ZZVIEW_STATUS_CODE = value; }
		}

		public string ZZVIEW_STAGEU_CODE
		{
			// Also shown as the stage caption's text and stored in the panels under "stage" in
			// Render.
			get { return _ZZVIEW_STAGEU_CODE; }
			set { _ZZVIEW_STAGEU_CODE = value; }
		}
		public string ZZEventStatus
		{
			get { return _ZZEventStatus; }
			set { _ZZEventStatus = value; }
		}

		public string ZZEventStage
		{
			get { return _ZZEventStage; }
			set { _ZZEventStage = value; }
		}
		public string ZZEventArgs
		{
			// Passed to the grid in Render.
			get { return _ZZEventArgs; }
			set { _ZZEventArgs = value; }
		}

		public string LOGON_LANG
		{
			// Read from the status store in OnInit, falling back to the live block's value when
			// empty, and given to the window.
			get { return _LOGON_LANG; }
			set { _LOGON_LANG = value; }
		}

		public string ATVT_CODE
		{
			get { return _ATVT_CODE; }
			set { _ATVT_CODE = value; }
		}

		public string DATA_STATUS_CODE
		{
			get { return _DATA_STATUS_CODE; }
			set { _DATA_STATUS_CODE = value; }
		}



	}
   
}
