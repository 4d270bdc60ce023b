/*
 * Sets up the MVC application at start by attaching checkout validation metadata to DAL.Order and
 * registering the routes. The Deal route is tried before the default route, so a Deal/{id} URL
 * whose id passes the constraint reaches Deal.Detalhe.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using System.Web.Routing;
using PreBuildGalvevex.Routes;

namespace PreBuildGalvevex
{
    public class MvcApplication : System.Web.HttpApplication
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            // Requests for .axd handlers bypass routing.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            // Deal/number-name opens that deal's page, when the pair names an existing deal
            routes.MapRoute(
                "Deal",
                "Deal/{id}",
                new { controller = "Deal", action = "Detalhe" },
                new { id = new DealRouteConstraint() }
            );

            // Also reached when the Deal constraint rejects an id, so Deal/x falls through here as
            // controller Deal with action x.
            routes.MapRoute(
                "Default",
                "{controller}/{action}/{id}",
                new { controller = "Home", action = "Index", id = UrlParameter.Optional }
            );
        }

        // the checkout rules declared in TorbeRia.BdAccess.Order.OrderViewModel, for the DAL.Order that checkout binds
        public static void RegisterMetadata()
        {
            // AddProviderTransparent lets data-annotation readers see OrderViewModel's attributes
            // as if DAL.Order declared them, without changing DAL.Order.
            TypeDescriptor.AddProviderTransparent(new AssociatedMetadataTypeTypeDescriptionProvider(typeof(DAL.Order), typeof(TorbeRia.BdAccess.Order.OrderViewModel)), typeof(DAL.Order));
        }

        protected void Application_Start()
        {
            RegisterMetadata();
            RegisterRoutes(RouteTable.Routes);
        }
    }
}
