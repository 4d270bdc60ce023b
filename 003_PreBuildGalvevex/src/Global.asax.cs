using System.Web.Mvc;
using System.Web.Routing;
using PreBuildGalvevex.Routes;

namespace PreBuildGalvevex
{
    public class MvcApplication : System.Web.HttpApplication
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            // Deal/number-name opens that deal's page, when the pair names an existing deal
            routes.MapRoute(
                "Deal",
                "Deal/{id}",
                new { controller = "Deal", action = "Detalhe" },
                new { id = new DealRouteConstraint() }
            );

            routes.MapRoute(
                "Default",
                "{controller}/{action}/{id}",
                new { controller = "Home", action = "Index", id = UrlParameter.Optional }
            );
        }

        protected void Application_Start()
        {
            RegisterRoutes(RouteTable.Routes);
        }
    }
}
