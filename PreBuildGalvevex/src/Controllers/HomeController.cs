/*
 * Serves the home pages and small JSON endpoints over deal data. The index shows the day's deal,
 * one endpoint returns sold quantities for a deal id, and another builds map marker data for a
 * single deal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Security;
using System.Web.Security;
using RPX;
using TorbeRia.BdAccess;
using PreBuildGalvevex.Models;

namespace PreBuildGalvevex.Controllers
{
    [HandleError]
    public class HomeController : Controller
    {

        private IDealRepository dealrepo;
        private IparceiroRepository _ParceiroRepository;
        
        //
        // Get: /Home/
        public HomeController() : this(new DealRepository(), new ParceiroRepository()) { }
        /// <summary>
        /// Repositories are injected here; the parameterless constructor supplies the concrete
        /// ones.
        /// </summary>
        public HomeController(IDealRepository repository, IparceiroRepository parceiroRep)
        {
            dealrepo = repository;
            _ParceiroRepository = parceiroRep;
        }


        public ActionResult Index()
        {

            return View(dealrepo.GetDayDeal());
            
		  }

        public ActionResult About()
        {
            return View();
        }
         public JsonResult GetVendidos(string id)
         {
            // int.Parse throws on a null or non-numeric id; AllowGet lets this JSON be returned to
            // GET requests.
            return Json(dealrepo.GetQtdVendida(int.Parse(id)).ToArray(), JsonRequestBehavior.AllowGet);
         }


         public ActionResult GetMarkers()
         {
             // Always builds the markers for deal 1.
             MarkerList mrkls = GetMarkersObjects(1);
             return Json(mrkls, JsonRequestBehavior.AllowGet);
         }


         public MarkerList GetMarkersObjects(int id)
         {
             DealViewModel dealmvm = dealrepo.GetDealDetalhe(id);
             MarkerList mkls = new MarkerList();
             mkls.markers = new List<Marker>();
             // The image URL and the description are encoded before being placed in the marker's
             // HTML; the coordinates are passed through as strings.
             mkls.markers.Add(new Marker { html = "<img src=\"" + HttpUtility.HtmlAttributeEncode(dealmvm.Imagem) + "\" width=\"50\" height=\"50\" /><br/>" + HttpUtility.HtmlEncode(dealmvm.Descricao), lat = dealmvm.Latitude, lng = dealmvm.Longitude ,label = dealmvm.NomeParceiro});
             return mkls;
         }
    }
}
