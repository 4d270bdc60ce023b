using System.Web.Mvc;

namespace RPX.Web.MVC.Extensions
{

    public static class RPXHtmlExtensions
    {
        public static string RPXTokenUrl(this HtmlHelper htmlHelper, string url)
        {
            return "http://localhost:61510/RPXAuthentication/HandleResponse?ReturnUrl=" + url;
        }

        public static string RPXRealm(this HtmlHelper htmlHelper)
        {
            return "your-app.rpxnow.com";
        }
    }
}
