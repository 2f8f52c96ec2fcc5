// Stand-in for the maker's framework (namespace Ixlelin.Framework.Business), with only the
// members that src/ calls.
using System.Web;
using System.Web.UI;

using Dot.StreamObject;

namespace Ixlelin.Framework.Business
{
	public class BLogic
	{
		public string ZZLiveBlock = "";
		public StreamContext Trans;
		public string ZZLOGON_ID = "";
	}

	public class XEventArgs
	{
		public string UDEF_CODE = "";
		public string Events = "";
		public string STATUS_CODE = "";
		public string Sender = "";
		public int Top = 0;
		public VContexts Data = new VContexts();
	}

	/// <summary>
	/// A field of the page. OnInit takes Text from the request field named Name.
	/// </summary>
	public class AComponent
	{
		public string Name = "";
		public string Text = "";
		public string Caption = "";
		public int Length = 0;
		public int Height = 0;
		public int Decimal_Point = 0;
		public string STATUS_CODE = "";
		public bool Compulsory = false;
		public int COLSPAN = 1;
		public int ROWSPAN = 1;
		public int Index = 0;
		public bool NEW_LINE = false;
		public bool NEW_CELL = false;
		public bool LINE_REVEAL = false;

		public virtual void OnInit(HttpContext objHttpContext)
		{
			string sValue = Name == "" ? null : objHttpContext.Request[Name];
			if (sValue != null)
			{
				Text = sValue;
			}
		}
	}

	/// <summary>
	/// The page action: OnInit, then Process, which dispatches ZZEventArgs to a handler, then Render.
	/// </summary>
	public class BaseAction
	{
		public StreamContext Trans;
		public string DbName = "";
		public string ZZEventArgs = "";
		public string ZZVIEW_STATUS_CODE = "";

		public virtual void OnInit(HttpContext objHttpContext) { }
		public virtual void Render(HtmlTextWriter objTextWriter) { }
		public virtual void OnRetrieve(string cDefined_Code) { }
		public virtual void OnDefault() { }
		public virtual void OnAddNew() { }
		public virtual void OnUpdate() { }
		public virtual void OnDelete() { }
		public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }

		/// <summary>
		/// "" -> OnRetrieve(""); "RETRIEVE:code" -> OnRetrieve(code); DEFAULT, ADDNEW, UPDATE,
		/// DELETE -> their handler; any other "action:code" -> OnUserDef(action, code).
		/// </summary>
		public virtual void Process()
		{
			string sArgs = ZZEventArgs ?? "";
			int i = sArgs.IndexOf(':');
			string sAction = i >= 0 ? sArgs.Substring(0, i) : sArgs;
			string sCode = i >= 0 ? sArgs.Substring(i + 1) : "";
			switch (sArgs)
			{
			case "": OnRetrieve(""); return;
			case "DEFAULT": OnDefault(); return;
			case "ADDNEW": OnAddNew(); return;
			case "UPDATE": OnUpdate(); return;
			case "DELETE": OnDelete(); return;
			}
			if (sAction == "RETRIEVE")
			{
				OnRetrieve(sCode);
			}
			else
			{
				OnUserDef(sAction, sCode);
			}
		}
	}
}
