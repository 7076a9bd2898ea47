/*
 * Reads and writes named cookies on the current HTTP context; with no context or request, reads
 * return null and writes do nothing.
 */
using System;
using System.Web;

namespace EPiServer.MarketingAutomationIntegration.MSDynamics.Framework
{
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	public class Utilities
	{
		public static string GetTrackingCookie(string cookieName)
		{
			if (HttpContext.Current == null || HttpContext.Current.Request == null)
			{
				return null;
			}
			HttpCookie trackingCookie = HttpContext.Current.Request.Cookies[cookieName];
			// A cookie that exists but has an empty value is reported the same as a missing one.
			if (trackingCookie == null || string.IsNullOrEmpty(trackingCookie.Value))
			{
				return null;
			}
			return trackingCookie.Value;
		}

		public static void UpsertTrackingCookie(string cookieName, object value)
		{
			
			if (HttpContext.Current != null && HttpContext.Current.Request != null)
			{
				// Null values and values whose ToString is empty are not written, so an existing
				// cookie is never cleared here.
				if (value != null && string.IsNullOrEmpty(value.ToString()) == false)
				{
					// An incoming request cookie is reused and sent back through
					// Response.Cookies.Set, otherwise a new one is added; either way it expires
					// one year from now.
					HttpCookie cookie = HttpContext.Current.Request.Cookies[cookieName];
					if (cookie != null)
					{
						cookie.Value = value.ToString();
						cookie.Expires = DateTime.Now.AddYears(1);
						HttpContext.Current.Response.Cookies.Set(cookie);
					}
					else
					{
						//Cookie is not found then create a new one
						var httpCookie = new HttpCookie(cookieName)
						{
							Value = value.ToString(),
							Expires = DateTime.Now.AddYears(1)
						};
						HttpContext.Current.Response.Cookies.Add(httpCookie);
					}
				}
			}
		}
	}
}
