/*
 * Helpers for the RPX sign-in widget: an absolute callback URL to HandleResponse that carries the
 * return URL, and the realm.
 */
using System.Web.Mvc;

namespace RPX.Web.MVC.Extensions
{

    public static class RPXHtmlExtensions
    {
        public static string RPXTokenUrl(this HtmlHelper htmlHelper, string url)
        {
            // Passing the scheme makes the URL absolute.
            return new UrlHelper(htmlHelper.ViewContext.RequestContext).Action("HandleResponse", "RPXAuthentication", new { ReturnUrl = url }, htmlHelper.ViewContext.HttpContext.Request.Url.Scheme);
        }

        public static string RPXRealm(this HtmlHelper htmlHelper)
        {
            return "your-app.rpxnow.com";
        }
    }
}
