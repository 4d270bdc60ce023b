/*
 * Tests of the site's controllers and routes against the seed deals, with mocked contexts where a
 * session is needed. They cover the home page's sold-quantity and map-marker JSON, the deal pages,
 * and the session cart with its quantity limits. They also turn a cart into order lines, show
 * comments, and check which URLs reach a deal page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;
using PreBuildGalvevex;
using PreBuildGalvevex.Controllers;
using PreBuildGalvevex.Models;
using PreBuildGalvevex.Routes;
using TorbeRia.BdAccess;
using Xunit;

namespace Tests
{
    public class SiteTests
    {
        [Fact]
        public void HomeShowsTheDayDealAndItsSoldQuantityAndMarker()
        {
            var home = new HomeController();
            Assert.Equal(1, ((DealViewModel)((ViewResult)home.Index()).Model).Id);
            Assert.Equal(1, ((QtdVendida[])home.GetVendidos("1").Data).Single().IdDeal);
            var marker = ((MarkerList)((JsonResult)home.GetMarkers()).Data).markers.Single();
            Assert.Equal("Restaurante Ribeira", marker.label);
            // The markers are fetched by GET, so the JSON result must allow GET.
            Assert.Equal(JsonRequestBehavior.AllowGet, ((JsonResult)home.GetMarkers()).JsonRequestBehavior);

            // the popup is HTML, so the deal's text goes in encoded
            Db.Execute("UPDATE Deal SET Descricao = 'Jantar & vinho' WHERE Id = 1");
            try
            {
                // The "&" in the description appears as "&amp;" at the end of the popup, after a
                // line break.
                Assert.EndsWith("<br/>Jantar &amp; vinho", ((MarkerList)((JsonResult)new HomeController().GetMarkers()).Data).markers.Single().html);
            }
            finally
            {
                Db.Execute("UPDATE Deal SET Descricao = 'Jantar para dois' WHERE Id = 1");
            }
        }

        [Fact]
        public void DealPagesSideDealAndLatest()
        {
            var deal = new DealController();
            Assert.Equal(2, ((DealViewModel)((ViewResult)deal.Detalhe("2-Massagem relaxante")).Model).Id);
            Assert.Equal("2-Massagem relaxante", ((SideDealViewModel)((PartialViewResult)deal.SideDeal()).Model).IdDeal);
            Assert.Equal(2, ((IEnumerable<UltimosViewModel>)((ViewResult)deal.Ultimos()).Model).Count());
            Assert.Equal("38.7093", ((MarkerList)((JsonResult)deal.GetMarkers(2)).Data).markers.Single().lat);
        }

        [Fact]
        public void ComprarPutsOneLineInTheCartAndActualizaValorClampsTheQuantity()
        {
            // One context is reused, so the cart kept in its session lives across the calls.
            var context = Web.Context().Object;
            var deal = new DealController().With(context);
            deal.Comprar(2, true);
            // Buying deal 2 a second time still leaves one unit at 45. The list has five entries,
            // which matches the cap of 5 that ActualizaValor applies below.
            var view = (OrderDetailViewModel)((ViewResult)deal.Comprar(2, true)).Model;
            Assert.Equal(45M, view.Total);
            Assert.Equal(5, view.ListaItems.Count);

            // Asking for 9 is clamped to 5, and 5 × 45 = 225. ValorUn here holds that line amount,
            // and the cart total is also 225.
            var nove = (ShoppingCartAddViewModel)((JsonResult)deal.ActualizaValor("2", 9)).Data;
            Assert.Equal(5, nove.Quantidade);
            Assert.Equal(225M, nove.ValorUn);
            Assert.Equal(225M, nove.CartTotal);
            // Zero is raised to 1, so the line goes back to 45.
            var zero = (ShoppingCartAddViewModel)((JsonResult)deal.ActualizaValor("2", 0)).Data;
            Assert.Equal(1, zero.Quantidade);
            Assert.Equal(45M, zero.ValorUn);

            deal.Comprar(1, false);
            // Adding deal 1 at 20 brings the cart to 45 + 20 = 65.
            Assert.Equal(65M, ShoppingCart.GetCart(context).GetTotal());
        }

        [Fact]
        public void CreateOrderTurnsTheCartIntoOrderLines()
        {
            var context = Web.Context().Object;
            var deal = new DealController().With(context);
            deal.Comprar(1, true);
            deal.ActualizaValor("1", 2);
            // The sold count is read first, so the rise of 2 is checked whatever earlier tests
            // have bought.
            int vendidos = new DealRepository().GetDeal(1).TotalComprado;
            var order = new DAL.Order { PrimeiroNome = "Ana", UltimoNome = "Silva" };
            var cliente = Db.NewCliente();
            // The order is saved first, which sets the Id that the cart's lines are attached to.
            new OrderRepository().CreateOrder(ref order, cliente.Id, 40M);

            var cart = ShoppingCart.GetCart(context);
            // Turning the cart into lines empties it, adds the quantity 2 to the deal's sold
            // count, and writes one line at 20 each with Oferta true, as bought with Comprar(1,
            // true).
            cart.CreateOrder(order);

            Assert.Equal(0M, cart.GetTotal());
            Assert.Equal(vendidos + 2, new DealRepository().GetDeal(1).TotalComprado);
            var linha = new ClienteRepository().GetComprasCliente(cliente.Id).Single();
            Assert.Equal(2, linha.Quantidade);
            Assert.Equal(20M, linha.ValorUn);
            Assert.True(linha.Oferta);
        }

        [Fact]
        public void CommentsOfADealAndTheInvitationWhenThereIsNone()
        {
            var comentarios = new ComentariosController();
            Assert.NotNull(((ViewResult)comentarios.Deal(1)).Model);
            // The action puts the deal id into ViewData for the view.
            Assert.Equal(1, comentarios.ViewData["DealId"]);
            var vazio = (LastCommentViewModel)((PartialViewResult)comentarios.LastComment(99)).Model;
            // A deal with no comments gets the invitation image and a total of zero.
            Assert.Equal("~/Content/images/ecyu2wwn.gif", vazio.Imagem);
            Assert.Equal(0, vazio.Total);
        }

        [Theory]
        [InlineData("~/Deal/2-Massagem relaxante", "Detalhe", "2-Massagem relaxante")]
        [InlineData("~/Deal/1-Massagem relaxante", "1-Massagem relaxante", null)]
        [InlineData("~/Deal/Ultimos", "Ultimos", null)]
        [InlineData("~/", "Index", null)]
        public void RoutesSendOnlyAnExistingDealPairToItsPage(string path, string action, string id)
        {
            // RouteExistingFiles spares the check for a file on disk, which needs a hosted site
            var routes = new RouteCollection { RouteExistingFiles = true };
            MvcApplication.RegisterRoutes(routes);
            // Web.Context(path) sets AppRelativeCurrentExecutionFilePath, the path that routing
            // matches against.
            var data = routes.GetRouteData(Web.Context(path).Object);
            Assert.Equal(action, data.Values["action"]);
            Assert.Equal(id, data.Values["id"] as string);
        }

        [Fact]
        public void DealRouteConstraintRefusesMalformedIdsAndUrlGeneration()
        {
            var constraint = new DealRouteConstraint();
            var context = Web.Context().Object;
            // A hyphen in place of the space, a non-numeric id, a number without a name, and null
            // are all refused.
            foreach (var id in new object[] { "2-Massagem-relaxante", "x-Massagem relaxante", "2", null })
            {
                Assert.False(constraint.Match(context, null, "id", new RouteValueDictionary { { "id", id } }, RouteDirection.IncomingRequest));
            }
            // Even a valid pair fails during URL generation, so this route is never chosen to
            // build links.
            Assert.False(constraint.Match(context, null, "id", new RouteValueDictionary { { "id", "2-Massagem relaxante" } }, RouteDirection.UrlGeneration));
        }
    }
}
