/*
 * Tests of sign-in, commenting and checkout through the real controllers, using mocked HTTP
 * contexts and the shared database. For checkout, a test first puts deal 1 in the session cart
 * with DealController.Comprar and then posts a bound order. It then follows the PayPal redirect
 * and cookies back into CheckoutOK. The static NVPAPICaller.Paid decides whether that payment
 * counts as made.
 */
using System;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Moq;
using NLog.Config;
using NLog.Targets;
using PreBuildGalvevex;
using PreBuildGalvevex.Controllers;
using PreBuildGalvevex.Models;
using RPX.Web.MVC.Extensions;
using TorbeRia.BdAccess;
using Xunit;

namespace Tests
{
    public class SignInAndCheckoutTests
    {
        static SignInAndCheckoutTests()
        {
            // Metadata and route registration is global, so it runs once per process before any
            // test, not once per test.
            MvcApplication.RegisterMetadata();
            MvcApplication.RegisterRoutes(RouteTable.Routes);
        }

        private static string SignIn(string token, string returnUrl, out ActionResult result)
        {
            var forms = new Mock<IFormsAuthenticationService>();
            // signedIn stays null when HandleResponse never calls SignIn, which is how the
            // empty-token test sees that nobody was signed in.
            string signedIn = null;
            // Only non-persistent sign-ins (false) are captured.
            forms.Setup(f => f.SignIn(It.IsAny<string>(), false)).Callback((string name, bool p) => signedIn = name);
            result = new RPXAuthenticationController(new ClienteRepository(), forms.Object).HandleResponse(token, returnUrl);
            return signedIn;
        }

        private static Mock<HttpContextBase> SignedIn(int clienteId)
        {
            var context = Web.Context();
            // The identity name is the client id, which is how the controllers find the signed-in
            // client.
            context.Setup(c => c.User).Returns(new GenericPrincipal(new GenericIdentity(clienteId.ToString()), null));
            return context;
        }

        [Fact]
        public void HandleResponseSignsInTheTokensClientAndReturns()
        {
            var token = Guid.NewGuid().ToString("N");
            ActionResult result;
            var id = SignIn(token, "/Checkout/Checkout", out result);
            Assert.Equal("/Checkout/Checkout", ((RedirectResult)result).Url);
            // The same token signs in the same client again, while a different token creates a new
            // client whose first name is "Cliente".
            Assert.Equal(id, SignIn(token, "/", out result));
            Assert.NotEqual(id, SignIn(token + "b", "/", out result));
            Assert.Equal("Cliente", new OrderRepository().FillOrderCliente(int.Parse(id)).PrimeiroNome);

            // the sign-in form's token URL names this site and brings the whole return URL back
            var login = Web.Context();
            // Host, application path and a pass-through path modifier let the helper build an
            // absolute URL without a hosted site.
            login.Setup(c => c.Request.Url).Returns(new Uri("http://loja.example/RPXAuthentication/Login"));
            login.Setup(c => c.Request.ApplicationPath).Returns("/");
            login.Setup(c => c.Response.ApplyAppPathModifier(It.IsAny<string>())).Returns((string path) => path);
            var html = new HtmlHelper(new ViewContext { HttpContext = login.Object, RouteData = new RouteData() }, new Mock<IViewDataContainer>().Object);
            var tokenUrl = new Uri(html.RPXTokenUrl("/Checkout/CheckoutOK?token=a&PayerID=b"));
            Assert.Equal("loja.example", tokenUrl.Host);
            // The return URL has a query string of its own, and it must come back whole once the
            // token URL's query is decoded.
            Assert.Equal("/Checkout/CheckoutOK?token=a&PayerID=b", HttpUtility.ParseQueryString(tokenUrl.Query)["ReturnUrl"]);
        }

        [Fact]
        public void AnEmptyTokenGoesBackToTheSignInPage()
        {
            ActionResult result;
            Assert.Null(SignIn("", "/", out result));
            // With an empty token nobody is signed in and the result redirects to the Login
            // action.
            Assert.Equal("Login", ((RedirectToRouteResult)result).RouteValues["action"]);
        }

        [Fact]
        public void PostingACommentStoresItAndShowsTheDealsComments()
        {
            var cliente = Db.NewCliente();
            Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(cliente.Id.ToString()), null);
            // No controller context is attached here; the author comes from the thread principal
            // set just before.
            var result = (RedirectToRouteResult)new ComentariosController().Deal(new FormCollection { { "DealId", "1" }, { "Texto", "Gostei " + cliente.Id } });
            // After the post, the redirect goes to the deal's comments with the id as the int 1.
            Assert.Equal(1, result.RouteValues["id"]);
            var last = (LastCommentViewModel)((PartialViewResult)new ComentariosController().LastComment(1)).Model;
            // The client id in the text makes the comment unique across runs, so the last comment
            // must be this one.
            Assert.Equal("Gostei " + cliente.Id, last.Mensagem);
        }

        [Fact]
        public void CheckoutFormIsFilledFromTheClient()
        {
            var cliente = Db.NewCliente();
            // Checkout takes the client from the mocked User and fills the form from that client's
            // stored e-mail and name.
            var checkout = new CheckoutController().With(SignedIn(cliente.Id).Object);
            var model = (TorbeRia.BdAccess.Order.OrderViewModel)((ViewResult)checkout.Checkout()).Model;
            Assert.Equal(cliente.Email, model.Email);
            Assert.Equal("Silva", model.UltimoNome);
        }

        private static ActionResult Post(CheckoutController checkout, string primeiroNome, string codPostal, string telefone, string email = "ana@example.com")
        {
            var form = new FormCollection
            {
                { "PrimeiroNome", primeiroNome }, { "UltimoNome", "Sousa" }, { "Morada", "Rua B 3" }, { "CodPostal", codPostal },
                { "Localidade", "Lisboa" }, { "Telefone", telefone }, { "Email", email }
            };
            // The form is bound through DefaultModelBinder with the controller's ModelState, so
            // validation errors land where Checkout reads them, as when a browser posts.
            var order = (DAL.Order)new DefaultModelBinder().BindModel(checkout.ControllerContext, new ModelBindingContext
            {
                ModelMetadata = ModelMetadataProviders.Current.GetMetadataForType(null, typeof(DAL.Order)),
                ModelState = checkout.ModelState,
                ValueProvider = form.ToValueProvider()
            });
            return checkout.Checkout(order);
        }

        /// <summary>
        /// An empty first name, postal code "1000-12" and phone "12" each make the order invalid,
        /// while an empty phone is accepted and "1000" with a nine-digit phone passes.
        /// </summary>
        [Theory]
        [InlineData("", "1000-123", "", false)]
        [InlineData("Ana", "1000-12", "", false)]
        [InlineData("Ana", "1000-123", "12", false)]
        [InlineData("Ana", "1000-123", "", true)]
        [InlineData("Ana", "1000", "912345678", true)]
        public void CheckoutRulesOfOrderViewModelApplyToThePostedOrder(string primeiroNome, string codPostal, string telefone, bool valid)
        {
            var context = SignedIn(Db.NewCliente().Id);
            // Valid rows go on to write PayPal token cookies, so the response needs a cookie
            // collection.
            context.Setup(c => c.Response.Cookies).Returns(new HttpCookieCollection());
            // Deal 1 goes into the session cart first, so the checkout has cart lines to turn into
            // the order.
            new DealController().With(context.Object).Comprar(1, false);
            var checkout = new CheckoutController().With(context.Object);
            var result = Post(checkout, primeiroNome, codPostal, telefone) as ViewResult;
            Assert.Equal(valid, checkout.ModelState.IsValid);
            Assert.Equal(valid ? "CheckoutOK" : "CheckoutError", result.ViewName);
        }

        [Fact]
        public void CheckoutCreatesTheOrderAndPayPalDecidesTheEnd()
        {
            var cliente = Db.NewCliente();
            var context = SignedIn(cliente.Id);
            var cookies = new HttpCookieCollection();
            string redirect = null;
            context.Setup(c => c.Response.Cookies).Returns(cookies);
            context.Setup(c => c.Response.Redirect(It.IsAny<string>())).Callback((string url) => redirect = url);
            new DealController().With(context.Object).Comprar(1, false);

            // A valid post saves the order, turns the cart into one purchase of deal 1, copies
            // "Ana Sousa" onto the client and redirects to PayPal with a token.
            Post(new CheckoutController().With(context.Object), "Ana", "1000-123", "");
            var compra = new ClienteRepository().GetComprasCliente(cliente.Id).Single();
            Assert.Equal("Jantar para dois", compra.Descricao);
            Assert.Equal("Ana Sousa", new ClienteRepository().GetDadosCliente(cliente.Id).Nome);
            // The token comes from the redirect's query. The cookie named after the token holds
            // the total "20", and the one named token + "-order" holds the order id.
            var token = HttpUtility.ParseQueryString(redirect.Split('?')[1])["token"];
            var orderId = int.Parse(cookies[token + "-order"].Value);
            Assert.Equal("20", cookies[token].Value);

            // The return request replays the redirect's query string and the stored cookies.
            context.Setup(c => c.Request.QueryString).Returns(HttpUtility.ParseQueryString(redirect.Split('?')[1]));
            context.Setup(c => c.Request.Cookies).Returns(cookies);
            // While Paid is false, CheckoutOK shows "Pagamento não confirmado" and leaves the
            // order with Pendente false.
            var unpaid = (ViewResult)new CheckoutController().With(context.Object).CheckoutOK();
            Assert.Equal("CheckoutError", unpaid.ViewName);
            Assert.Equal("Pagamento não confirmado", unpaid.ViewData["ErrorMSG"]);
            Assert.False(new OrderRepository().GetOrderById(orderId).Pendente);

            // Paid is static, so the finally block resets it and later tests see unpaid calls
            // again.
            NVPAPICaller.Paid = true;
            try
            {
                // A different client bringing the same token and cookies gets the error view even
                // when paid, and the order stays unchanged.
                var outro = SignedIn(Db.NewCliente().Id);
                outro.Setup(c => c.Request.QueryString).Returns(HttpUtility.ParseQueryString(redirect.Split('?')[1]));
                outro.Setup(c => c.Request.Cookies).Returns(cookies);
                Assert.Equal("CheckoutError", ((ViewResult)new CheckoutController().With(outro.Object).CheckoutOK()).ViewName);
                Assert.False(new OrderRepository().GetOrderById(orderId).Pendente);

                // The client who placed the order gets the default view (empty ViewName), and the
                // order then has Pendente true and a PayPal id starting with "TX-".
                var paid = (ViewResult)new CheckoutController().With(context.Object).CheckoutOK();
                Assert.Equal("", paid.ViewName);
            }
            finally
            {
                NVPAPICaller.Paid = false;
            }
            var order = new OrderRepository().GetOrderById(orderId);
            Assert.True(order.Pendente);
            Assert.StartsWith("TX-", order.IdPaypal);
        }

        [Fact]
        public void AnOrderThatIsNotSavedStopsTheCheckoutAndIsLogged()
        {
            var log = new MemoryTarget();
            // Errors go to an in-memory target, so the test can look for the failing method's name
            // in the log.
            SimpleConfigurator.ConfigureForTargetLogging(log, NLog.LogLevel.Error);
            var context = SignedIn(Db.NewCliente().Id);
            new DealController().With(context.Object).Comprar(1, false);
            var checkout = new CheckoutController().With(context.Object);
            // An e-mail over 100 characters keeps the order from being saved, so checkout ends in
            // the error view and the cart still holds its 20.
            Assert.Equal("CheckoutError", ((ViewResult)Post(checkout, "Ana", "1000-123", "", new string('a', 100) + "@example.com")).ViewName);
            Assert.Equal(20M, ShoppingCart.GetCart(context.Object).GetTotal());
            Assert.Contains(log.Logs, l => l.Contains("OrderRepository.CreateOrder"));
        }
    }
}
