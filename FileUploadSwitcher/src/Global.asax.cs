/*
 * Adds CORS headers before requests are handled: every response allows any origin, and OPTIONS
 * preflight requests are answered at once with the allowed methods and headers. The other
 * application and session handlers are empty.
 */
using System;
using System.Security.Cryptography;
using System.Web;
using FileUploadSwitcher.Security;
using P1SyvonixLogger;

namespace FileUploadSwitcher
{
	public class Global : HttpApplication
	{


		protected void Application_Start(object sender, EventArgs e)
		{
		}

		protected void Session_Start(object sender, EventArgs e)
		{
		}

		protected void Application_BeginRequest(Object sender, EventArgs e)
		{
			HttpContext.Current.Response.AddHeader("Access-Control-Allow-Origin", "*");
			if (HttpContext.Current.Request.HttpMethod == "OPTIONS")
			{
				HttpContext.Current.Response.AddHeader("Cache-Control", "no-cache");
				HttpContext.Current.Response.AddHeader("Access-Control-Allow-Methods", "GET, POST");
				HttpContext.Current.Response.AddHeader("Access-Control-Allow-Headers", "Content-Type, Accept");
				// 1728000 seconds is 20 days, the time a browser may cache this preflight answer.
				HttpContext.Current.Response.AddHeader("Access-Control-Max-Age", "1728000");
				// Ending the response here keeps the preflight from reaching the service, whose
				// operations accept only POST.
				HttpContext.Current.Response.End();
			}
		}

		protected void Application_AuthenticateRequest(object sender, EventArgs e)
		{

		}

		protected void Application_Error(object sender, EventArgs e)
		{

		}

		protected void Session_End(object sender, EventArgs e)
		{

		}

		protected void Application_End(object sender, EventArgs e)
		{

		}
    }
}
