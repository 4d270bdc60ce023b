/*
 * Serves deal pages and their JSON helpers. The detail, side and latest lists come straight from
 * the deal repository, while the purchase flow goes through ShoppingCart. Comprar adds the deal to
 * the session's cart and renders a purchase summary. ActualizaValor then takes quantity changes
 * and clamps them to the same 1 to 5 range that GenerateNumbers offers in the drop-down.
 * GetMarkers wraps one map marker for the deal as JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DAL;
using TorbeRia.BdAccess;
using PreBuildGalvevex.Models;


namespace PreBuildGalvevex.Controllers
{ 
    public class DealController : Controller
    {
        private IDealRepository _Dealrepository;
        private IparceiroRepository _ParceiroRepository;

        /// <summary>
        /// The parameterless constructor is the one MVC's default controller factory calls, so
        /// every request gets fresh repositories.
        /// </summary>
        public DealController()
            : this(new DealRepository(), new ParceiroRepository()) { }

        public DealController(DealRepository repository, ParceiroRepository parceiroRep)
        {
            _Dealrepository = repository;
            _ParceiroRepository = parceiroRep;
        }

        /// <summary>
        /// Promoção e dados do Parceiro
        /// </summary>
        /// <param name="id">Id da promoção</param>
        public ActionResult Detalhe(string id)
        {
            // The id has the form number-name, and only the text before the first dash is parsed,
            // so "42-pizza" gives 42; a dash must be present, because IndexOf returns -1 without
            // one and Remove then throws.
            var dealID=int.Parse(id.Remove(id.IndexOf("-")));

            return this.View(_Dealrepository.GetDealDetalhe(dealID));
        }

        /// <summary>
        ///  Mais visitadas lateral
        /// </summary>
        [ChildActionOnly]
        public ActionResult SideDeal()
        {
            return PartialView("SideDeal",_Dealrepository.GetSideDeal());
        }

        /// <summary>
        /// Ultimas promoções feitas
        /// </summary>
        public ActionResult Ultimos() {
            return this.View(_Dealrepository.GetUltimos());
        }

        /// <summary>
        /// Retorna a quantidade vendida para todos os deals que o parametro Id esteja incluido
        /// </summary>
        /// <param name="id">Id dos dealSStr que queremos</param>
        public JsonResult GetVendidos(string id) {
            // The id arrives as text and goes through int.Parse, so a non-numeric value throws;
            // AllowGet lets the array be fetched with a plain GET.
            return Json(_Dealrepository.GetQtdVendida(int.Parse(id)).ToArray(),JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Each GET calls AddToCart with the deal and the Oferta flag before the page is built; the
        /// summary always starts at quantity 1, so Total and ValorUn both equal the discounted
        /// price.
        /// </summary>
        [HttpGet]
        /// <summary>
        /// Pagina de compras com resumo dos dados do deal
        /// </summary>
        /// <param name="id">Id do deal</param>
        public ActionResult Comprar(int id,bool Oferta =false)
        {
            //Dados do deal
            var dealdados = _Dealrepository.GetDeal(id);
            //carrinho de comprar actual ou novo
            var cart=ShoppingCart.GetCart(this.HttpContext);
            //acrescenta o deal ao carrinho
            cart.AddToCart(dealdados,Oferta);
            // Only the Texto of each Detalhe reaches the view.
            List<string> listadetalhe = new List<string>();
            //acrescenta detalhes a lista
            foreach (Detalhe dta in dealdados.Detalhe)
            {
                listadetalhe.Add(dta.Texto);
            }
            //envia para a vista
            return View(new OrderDetailViewModel()
            {
                IdCart=cart.GetCartId(this.HttpContext),
                DealId = id,
                Oferta = Oferta,
                Quantidade=1,
                ListaItems = GenerateNumbers(),
                Descricao = dealdados.Descricao,
                Total = dealdados.PrecoDesconto,
                ValorUn = dealdados.PrecoDesconto,
                Texto = dealdados.Texto,
                Imagem = dealdados.Artigo.Imagem,
                Detalhes = listadetalhe

            });
        }

        [HttpPost]//Para so aceitar post, dificultar a alteracao de dados
        public ActionResult ActualizaValor(string id, int qtd)
        {
            // idint starts at 0 and stays 0 if id is not a number, and that 0 is still passed to
            // the cart calls below.
            int idint=0;
            // After parsing, qtd is clamped rather than rejected, so 0 becomes 1 and 9 becomes 5.
            int.TryParse(id, out idint);
            //quantidade limitada aos valores da lista de selecção
            if (qtd < QuantidadeMinima)
                qtd = QuantidadeMinima;
            else if (qtd > QuantidadeMaxima)
                qtd = QuantidadeMaxima;
            //actualiza o carrinho && retorna o valor do valor antigo para o valor novo

            var carrinho=ShoppingCart.GetCart(this.HttpContext);
            //tambem grava em base de dados, para poder ter historico quando se cria a ordem

            carrinho.AddToCart(idint, qtd);
            
            // ValorUn is whatever GetTotalByID returns for the deal after the update, and
            // CartTotal is the total for the whole cart; Message is empty and Error keeps its
            // default false.
            return Json(new ShoppingCartAddViewModel{
                Message="",
                Quantidade=qtd,
                ValorUn=carrinho.GetTotalByID(idint),
                CartTotal = carrinho.GetTotal(),
                AddId=idint
            });
        }

        /// <summary>
        /// Both the drop-down in GenerateNumbers and the clamp in ActualizaValor use these bounds,
        /// so changing one changes both.
        /// </summary>
        private const int QuantidadeMinima = 1;
        private const int QuantidadeMaxima = 5;

        private static List<SelectListItem> GenerateNumbers() {

            // Range(1, 5 - 1 + 1) yields 1, 2, 3, 4, 5, and each number becomes both the text and
            // the value of an option.
            var selectList = from p in Enumerable.Range(QuantidadeMinima, QuantidadeMaxima - QuantidadeMinima + 1)
                             select new SelectListItem
                             {
                                 Text = p.ToString(),
                                 Value = p.ToString()
                             };
            return selectList.ToList();            
        }

        public ActionResult GetMarkers(int id) {
            MarkerList mrkls = this.GetMarkersObjects(id);
            return Json(mrkls, JsonRequestBehavior.AllowGet);
        }

        //metodo responsável por construir a lista de markers a ser serializado para JSON
        public MarkerList GetMarkersObjects(int id) {
    
            // This uses the same query as the detail page, so the marker shows that page's image,
            // description, coordinates and partner name.
            DealViewModel dealmvm = _Dealrepository.GetDealDetalhe(id);

            MarkerList mkls = new MarkerList();
            mkls.markers = new List<Marker>();
            // The popup html is built by string concatenation: a 50x50 image, a line break, then
            // the description, both HTML-encoded.
            mkls.markers.Add(new Marker() { html = "<img src=\"" + HttpUtility.HtmlAttributeEncode(dealmvm.Imagem) + "\" width=\"50\" height=\"50\" /><br/>" + HttpUtility.HtmlEncode(dealmvm.Descricao), lat = dealmvm.Latitude, lng = dealmvm.Longitude, label = dealmvm.NomeParceiro });

            return mkls;
        
        }


    }
}
