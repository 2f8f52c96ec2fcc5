// Stand-in for the maker's framework (namespace Ixlelin.Framework.UI): the page's controls, list
// and window, written as plain HTML, with only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// Values kept for a screen between requests, by screen and key.
	/// </summary>
	public class WebPanels
	{
		private Dictionary<string, object> _Values = new Dictionary<string, object>();

		public string this[string UID_CODE, string sKey]
		{
			get
			{
				object objValue;
				return _Values.TryGetValue(UID_CODE + "|" + sKey, out objValue) ? objValue as string ?? "" : "";
			}
			set { _Values[UID_CODE + "|" + sKey] = value ?? ""; }
		}

		public void setValue(string UID_CODE, string sKey, VContexts objValues)
		{
			_Values[UID_CODE + "|" + sKey] = objValues;
		}

		public VContexts getVContexts(string UID_CODE, string sKey)
		{
			object objValue;
			return _Values.TryGetValue(UID_CODE + "|" + sKey, out objValue) ? objValue as VContexts ?? new VContexts() : new VContexts();
		}
	}

	public class WebTextBox : AComponent
	{
		public string OnBlurEvents = "";
	}

	public class WebMemoBox : AComponent
	{
		public string OnBlurEvents = "";
	}

	public class WebDateBox : AComponent { }
	public class WebCheckBox : AComponent { }
	public class WebFloatBox : AComponent { }
	public class WebHideBox : AComponent { }

	/// <summary>
	/// Shown text only, never posted.
	/// </summary>
	public class WebCaption : AComponent
	{
		public override void OnInit(HttpContext objHttpContext)
		{
		}
	}

	/// <summary>
	/// A select; when HIDDEN, a hidden field holding its Text or else its first value.
	/// </summary>
	public class WebOption : AComponent
	{
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		internal List<string[]> Options = new List<string[]>();

		public void Add(string sValue, string sCaption)
		{
			Options.Add(new string[] { sValue, sCaption });
		}
	}

	/// <summary>
	/// The search text box beside its option.
	/// </summary>
	public class WebLookup : AComponent
	{
		public string UGET_CODE = "";
		public StreamContext Trans;
		public string DbName = "";
		public WebOption XWebOption = new WebOption();

		public WebLookup()
		{
			Name = "Txt_Quick_Data";
		}

		public override void OnInit(HttpContext objHttpContext)
		{
			base.OnInit(objHttpContext);
			XWebOption.OnInit(objHttpContext);
		}
	}

	/// <summary>
	/// The screen's fields, and the auth captions shown only to a logon with the right.
	/// </summary>
	public class XForm
	{
		public string UID_CODE = "";
		public string DbName = "";
		internal List<AComponent> Objects = new List<AComponent>();
		internal List<AComponent> AuthObjects = new List<AComponent>();

		public void AddObject(AComponent objComponent)
		{
			Objects.Add(objComponent);
		}

		public void AuthObject(AComponent objComponent)
		{
			AuthObjects.Add(objComponent);
		}

		public void AddXDepend(object objDepends)
		{
		}
	}

	/// <summary>
	/// The toolbar's buttons: caption, ZZEventArgs and ZZEventStatus (the view status after it).
	/// </summary>
	public class WebBTNS
	{
		/// <summary>
		/// Save's ZZEventArgs: the current view status, ADDNEW or UPDATE.
		/// </summary>
		internal const string CURRENT_STATUS = "ZZVIEW_STATUS_CODE";

		internal List<string[]> Buttons = new List<string[]>();

		internal void AddBasic()
		{
			Buttons.Add(new string[] { "First", "RETRIEVE:FIRST", "VIEW" });
			Buttons.Add(new string[] { "Prev", "RETRIEVE:PREV", "VIEW" });
			Buttons.Add(new string[] { "Next", "RETRIEVE:NEXT", "VIEW" });
			Buttons.Add(new string[] { "Last", "RETRIEVE:LAST", "VIEW" });
			Buttons.Add(new string[] { "Add", "DEFAULT", "ADDNEW" });
			Buttons.Add(new string[] { "Edit", "", "UPDATE" });
			Buttons.Add(new string[] { "Save", CURRENT_STATUS, "VIEW" });
			Buttons.Add(new string[] { "Delete", "DELETE", "VIEW" });
			Buttons.Add(new string[] { "Cancel", "RETRIEVE:CANCEL", "VIEW" });
			Buttons.Add(new string[] { "Find", "RETRIEVE:LOOKUP", "VIEW" });
		}
	}

	/// <summary>
	/// The list: PageSize rows of its page of the query USQL_CODE, each row posting
	/// RETRIEVE:PICKUP with its key token; the row whose token is Pointer_Value is marked.
	/// </summary>
	public class WebCellsPanel
	{
		private List<string[]> _Clauses = new List<string[]>();

		public string Name = "";
		public string UID_CODE = "";
		public string USQL_CODE = "";
		public string STATUS_CODE = "";
		public bool IsRender = true;
		public string DbName = "";
		public int PageSize = 15;
		public bool WxfLook_Up = false;
		public string ZZMUKI_EDITION = "";
		public StreamContext Trans;
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public string ZZEventArgs = "";
		public string Pointer_Value = "";
		public VContexts VIEW_STATUS = new VContexts();

		internal List<AttributeMapping> Columns = new List<AttributeMapping>();
		internal List<object[]> Rows = new List<object[]>();
		internal List<string> Tokens = new List<string>();
		internal bool HasNext = false;

		/// <summary>
		/// Takes the posted page.
		/// </summary>
		public void OnInit(HttpContext objHttpContext)
		{
			string sPage = objHttpContext.Request[Name + "_PAGE"];
			if (!string.IsNullOrEmpty(sPage))
			{
				VIEW_STATUS["PAGE"] = sPage;
			}
		}

		internal int Page
		{
			get { return Math.Max(1, VIEW_STATUS.getInteger("PAGE")); }
		}

		public void AddXWhereClause(string sKind, string sColumns, string sText)
		{
			_Clauses.Add(new string[] { sKind, sColumns, sText });
		}

		public void Process()
		{
			ZZSQLStatement oZZSQLStatement = new ZZSQLStatement();
			oZZSQLStatement.Trans = Trans;
			oZZSQLStatement.UID_CODE = UID_CODE;
			oZZSQLStatement.Process(USQL_CODE);
			ZZQLite objQLite = oZZSQLStatement.oZZQLite;
			foreach (string[] sClause in _Clauses)
			{
				objQLite.AddXWhereClause(sClause[0], sClause[1], sClause[2]);
			}
			objQLite.Restrict = Page * PageSize + 1;
			objQLite.Make();
			Columns = objQLite.AttributeMappings;
			Rows.Clear();
			Tokens.Clear();
			HasNext = false;

			List<bool> KEYS = new List<bool>();
			foreach (AttributeMapping objMapping in Columns)
			{
				KEYS.Add(Trans.IsKeyColumn(objMapping.TableName, objMapping.ColumnName));
			}
			QueryRows objQueryRows = new QueryRows(Trans);
			objQueryRows.CommandText = objQLite.SQLStatement;
			objQueryRows.Open();
			for (int iRow = 0; !objQueryRows.EOF; iRow++)
			{
				if (iRow >= Page * PageSize)
				{
					HasNext = true;
					break;
				}
				if (iRow >= (Page - 1) * PageSize)
				{
					object[] objRow = new object[Columns.Count];
					string PK_DATA = "";
					for (int i = 0; i < Columns.Count; i++)
					{
						objRow[i] = objQueryRows[i];
						if (KEYS[i])
						{
							if (PK_DATA != "") { PK_DATA += "|"; }
							PK_DATA += Util.ZZGeneral.Base64Encoder(Columns[i].ColumnName + "=" + objRow[i]);
						}
					}
					Rows.Add(objRow);
					Tokens.Add(PK_DATA);
				}
				objQueryRows.MoveNext();
			}
			objQueryRows.Close();
		}
	}

	/// <summary>
	/// The whole page: one form that posts to the same address, with the status fields, the tab,
	/// the toolbar, the exceptions, the lookup, the fields, the auth captions and the list.
	/// </summary>
	public class Window
	{
		private List<WebPanels> _Panels = new List<WebPanels>();
		private List<WebLookup> _Lookups = new List<WebLookup>();
		private List<XForm> _Forms = new List<XForm>();
		private List<WebCellsPanel> _WxfPanels = new List<WebCellsPanel>();
		private List<WebBTNS> _ToolBars = new List<WebBTNS>();
		private string _Action = "";

		public StreamContext Trans;
		public string DbName = "";
		public string ZZLiveBlock = "";
		public string LOGON_LANG = "";
		public string UID_CODE = "";
		public string Template = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public XStatus WindowsStatus = new XStatus();
		public List<LogisticException> Exceptions = new List<LogisticException>();

		public void AddPanels(WebPanels objPanels) { _Panels.Add(objPanels); }
		public void AddLookUp(WebLookup objLookup) { _Lookups.Add(objLookup); }
		public void AddWebForm(XForm objForm) { _Forms.Add(objForm); }
		public void AddWxfPanel(WebCellsPanel objPanel) { _WxfPanels.Add(objPanel); }
		public void AddToolBar(WebBTNS objBTNS) { _ToolBars.Add(objBTNS); }

		/// <summary>
		/// Passes the request to every component the window holds.
		/// </summary>
		public void OnInit(HttpContext objHttpContext)
		{
			_Action = objHttpContext.Request.Path;
			foreach (WebLookup objLookup in _Lookups) objLookup.OnInit(objHttpContext);
			foreach (XForm objForm in _Forms)
			{
				foreach (AComponent objComponent in objForm.Objects) objComponent.OnInit(objHttpContext);
				foreach (AComponent objComponent in objForm.AuthObjects) objComponent.OnInit(objHttpContext);
			}
			foreach (WebCellsPanel objPanel in _WxfPanels) objPanel.OnInit(objHttpContext);
		}

		private static string E(object objText)
		{
			return HttpUtility.HtmlEncode(Convert.ToString(objText));
		}

		private static string Hidden(string sName, string sValue)
		{
			return "<input type=\"hidden\" name=\"" + E(sName) + "\" value=\"" + E(sValue) + "\" />";
		}

		private bool Editable(AComponent objComponent)
		{
			return Array.IndexOf(objComponent.STATUS_CODE.Split(','), VIEW_STATUS_CODE) >= 0;
		}

		/// <summary>
		/// The input of a field: editable in the view statuses of its STATUS_CODE, else read-only
		/// but still posted.
		/// </summary>
		private string Field(AComponent objComponent)
		{
			string sLocked = Editable(objComponent) ? "" : " readonly=\"readonly\"";
			string sName = " name=\"" + E(objComponent.Name) + "\" class=\"zzfield\"";
			if (objComponent is WebMemoBox)
			{
				return "<textarea" + sName + sLocked + " maxlength=\"" + objComponent.Length + "\">" + E(objComponent.Text) + "</textarea>";
			}
			if (objComponent is WebCheckBox)
			{
				return "<input type=\"checkbox\"" + sName + " value=\"Y\"" + (VContexts.IsTrue(objComponent.Text) ? " checked=\"checked\"" : "")
					+ (sLocked == "" ? "" : " onclick=\"return false\"") + " />";
			}
			string sType = objComponent is WebDateBox ? "date" : (objComponent is WebFloatBox ? "number" : "text");
			return "<input type=\"" + sType + "\"" + sName + sLocked + " maxlength=\"" + objComponent.Length + "\" value=\"" + E(objComponent.Text) + "\" />";
		}

		/// <summary>
		/// A button that posts the list's page iPage and keeps the view status.
		/// </summary>
		private string PageButton(WebCellsPanel objPanel, int iPage, string sCaption)
		{
			return "<button type=\"button\" onclick=\"" + E("return zzPage('" + objPanel.Name + "_PAGE', " + iPage + ", '" + VIEW_STATUS_CODE + "')") + "\">" + sCaption + "</button>";
		}

		private const string SCRIPT = @"<script>
function zzPost(sArgs, sStatus, bClear) {
  var f = document.getElementById('ZZForm');
  if (bClear) { var x = f.querySelectorAll('.zzfield'); for (var i = 0; i < x.length; i++) x[i].value = ''; }
  f.ZZEventArgs.value = sArgs; f.ZZEventStatus.value = sStatus; f.submit(); return false;
}
function zzPick(sToken) { document.getElementById('ZZForm').ZZEventOpts.value = sToken; return zzPost('RETRIEVE:PICKUP', 'VIEW'); }
function zzPage(sField, iPage, sStatus) { document.getElementById('ZZForm')[sField].value = iPage; return zzPost('', sStatus); }
</script>
<style>body{font-family:sans-serif} .exceptions{color:#b00} tr.pointer{background:#ffd} table.list td,table.list th{border:1px solid #ccc;padding:2px 6px;cursor:pointer}</style>";

		public void Render(HtmlTextWriter objTextWriter)
		{
			objTextWriter.Write("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\" /><title>" + E(UID_CODE) + "</title>" + SCRIPT + "</head><body>\n");
			objTextWriter.Write("<form id=\"ZZForm\" method=\"post\" action=\"" + E(_Action) + "\">\n");
			foreach (KeyValuePair<string, string> objStatus in WindowsStatus.Values)
			{
				if (objStatus.Key != "ZZEventArgs" && objStatus.Key != "ZZEventStatus")
				{
					objTextWriter.Write(Hidden(objStatus.Key, objStatus.Value) + "\n");
				}
			}
			objTextWriter.Write(Hidden("ZZEventArgs", "") + Hidden("ZZEventStatus", VIEW_STATUS_CODE) + "\n");
			objTextWriter.Write("<div class=\"tab\"><a href=\"#\" onclick=\"return zzPost('RETRIEVE:ACTIVETAB', 'VIEW')\">" + E(UID_CODE) + "</a></div>\n");

			objTextWriter.Write("<div class=\"toolbar\">");
			foreach (WebBTNS objBTNS in _ToolBars)
			{
				foreach (string[] sButton in objBTNS.Buttons)
				{
					string sArgs = sButton[1];
					string sDisabled = "";
					if (sArgs == WebBTNS.CURRENT_STATUS)
					{
						sArgs = VIEW_STATUS_CODE;
						sDisabled = sArgs == "ADDNEW" || sArgs == "UPDATE" ? "" : " disabled=\"disabled\"";
					}
					objTextWriter.Write("<button type=\"button\"" + sDisabled + " onclick=\"" + E("return zzPost('" + sArgs + "', '" + sButton[2] + "', " + (sArgs == "DEFAULT" ? "true" : "false") + ")")
						+ "\">" + E(sButton[0]) + "</button> ");
				}
			}
			objTextWriter.Write("</div>\n");

			objTextWriter.Write("<ul class=\"exceptions\">");
			foreach (LogisticException objException in Exceptions)
			{
				objTextWriter.Write("<li>" + E(objException.Name) + " " + E(objException.Logistic) + " " + E(objException.Refx) + "</li>");
			}
			objTextWriter.Write("</ul>\n");

			foreach (WebLookup objLookup in _Lookups)
			{
				WebOption objOption = objLookup.XWebOption;
				objTextWriter.Write("<div class=\"lookup\">");
				if (objOption.STATUS_CODE == "HIDDEN")
				{
					objTextWriter.Write(Hidden(objOption.Name, objOption.Text != "" || objOption.Options.Count == 0 ? objOption.Text : objOption.Options[0][0]));
				}
				else
				{
					objTextWriter.Write("<select name=\"" + E(objOption.Name) + "\">");
					foreach (string[] sOption in objOption.Options)
					{
						objTextWriter.Write("<option value=\"" + E(sOption[0]) + "\"" + (sOption[0] == objOption.Text ? " selected=\"selected\"" : "") + ">" + E(sOption[1]) + "</option>");
					}
					objTextWriter.Write("</select>");
				}
				objTextWriter.Write(" <input type=\"text\" name=\"" + E(objLookup.Name) + "\" value=\"" + E(objLookup.Text) + "\" /></div>\n");
			}

			foreach (XForm objForm in _Forms)
			{
				List<AComponent> objObjects = new List<AComponent>(objForm.Objects);
				objObjects.Sort((a, b) => a.Index.CompareTo(b.Index));
				objTextWriter.Write("<table class=\"form\">\n");
				foreach (AComponent objComponent in objObjects)
				{
					if (objComponent.STATUS_CODE == "HIDDEN" || objComponent is WebHideBox)
					{
						objTextWriter.Write(Hidden(objComponent.Name, objComponent.Text) + "\n");
						continue;
					}
					objTextWriter.Write("<tr><th>" + E(objComponent.Caption) + (objComponent.Compulsory ? " *" : "") + "</th><td>" + Field(objComponent) + "</td></tr>\n");
				}
				foreach (AComponent objComponent in objForm.AuthObjects)
				{
					objTextWriter.Write("<tr class=\"auth\"><th>" + E(objComponent.Caption) + "</th><td>" + E(objComponent.Text) + "</td></tr>\n");
				}
				objTextWriter.Write("</table>\n");
			}

			foreach (WebCellsPanel objPanel in _WxfPanels)
			{
				objTextWriter.Write(Hidden(objPanel.Name + "_PAGE", objPanel.Page.ToString()));
				objTextWriter.Write("<table class=\"list\"><tr>");
				foreach (AttributeMapping objMapping in objPanel.Columns)
				{
					objTextWriter.Write("<th>" + E(objMapping.Name) + "</th>");
				}
				objTextWriter.Write("</tr>\n");
				for (int i = 0; i < objPanel.Rows.Count; i++)
				{
					objTextWriter.Write("<tr" + (objPanel.Tokens[i] == objPanel.Pointer_Value ? " class=\"pointer\"" : "")
						+ " onclick=\"" + E("return zzPick('" + objPanel.Tokens[i] + "')") + "\" data-token=\"" + E(objPanel.Tokens[i]) + "\">");
					foreach (object objValue in objPanel.Rows[i])
					{
						objTextWriter.Write("<td>" + E(objValue) + "</td>");
					}
					objTextWriter.Write("</tr>\n");
				}
				objTextWriter.Write("</table>\n<div class=\"pages\">");
				if (objPanel.Page > 1)
				{
					objTextWriter.Write(PageButton(objPanel, objPanel.Page - 1, "&lt; Page") + " ");
				}
				objTextWriter.Write("Page " + objPanel.Page);
				if (objPanel.HasNext)
				{
					objTextWriter.Write(" " + PageButton(objPanel, objPanel.Page + 1, "Page &gt;"));
				}
				objTextWriter.Write("</div>\n");
			}
			objTextWriter.Write("</form></body></html>\n");
		}
	}
}
