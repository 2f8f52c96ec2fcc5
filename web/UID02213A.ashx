<%@ WebHandler Language="C#" Class="UID02213AHandler" %>
// The host's part: drives the page UID02213A as the framework does.
using System.Web;
using System.Web.SessionState;
using System.Web.UI;

using Ixlelin.UserPanel;

public class UID02213AHandler : IHttpHandler, IRequiresSessionState
{
	public bool IsReusable
	{
		get { return false; }
	}

	public void ProcessRequest(HttpContext context)
	{
		UID02213AUI objPage = new UID02213AUI();
		objPage.OnInit(context);
		objPage.Process();
		objPage.Render(new HtmlTextWriter(context.Response.Output));
	}
}
