/*
 * Runs the checkout flow for a signed-in client whose identity name is parsed as a numeric client
 * id. The POST action validates the posted order, saves it through the repository with the cart
 * total, hands the cart over to it and starts a gateway checkout. It stores the formatted total
 * and the order id in cookies named after the gateway token, then redirects. CheckoutOK is the
 * return leg: it finds the order through that token cookie, checks ownership, fetches payer
 * details, confirms payment for the stored total and saves the transaction id.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Security;
using System.Web.Security;
using RPX;
using TorbeRia.BdAccess;
using DAL;
using PreBuildGalvevex.Models;


namespace PreBuildGalvevex.Controllers {
    public class CheckoutController : Controller {


        /// <summary>
        /// Set once by the constructors; every order read and write in this controller goes through
        /// it.
        /// </summary>
        private IOrderRepository _repository;
        public CheckoutController() : this(new OrderRepository()) { }
        public CheckoutController(OrderRepository repository) {
            _repository = repository;
        }

          //************************************************************************************
        //
        // Get: /Checkout

        [Authorize]
        public ActionResult Checkout()
        {
           
            // The else branch gives the view an empty model instead of one filled from the
            // client's data.
            if (User.Identity.IsAuthenticated)
                return View(_repository.FillOrderCliente(int.Parse(User.Identity.Name)));
            else
                return View(new TorbeRia.BdAccess.Order.OrderViewModel());
        }

        //
        // Post: /Checkout


        [HttpPost]
        [Authorize]
        public ActionResult Checkout(DAL.Order order)
        {
            if (ModelState.IsValid)
            {
                // The cart comes from the current HTTP context, and its total, not a posted value,
                // is passed when the order is created.
                ShoppingCart cart = ShoppingCart.GetCart(HttpContext);
               
                // Process the order
               if (!_repository.CreateOrder(ref order, int.Parse(User.Identity.Name), cart.GetTotal()))
                    return View("CheckoutError");
                // Runs only after the repository accepted the order, and receives the order as
                // updated by the ref call above.
                cart.CreateOrder(order);

                NVPAPICaller payPalCaller = new NVPAPICaller();

                string retMsg = "";
                string token = "";
                // Formats with up to two decimals and no trailing zeros, then turns a comma
                // separator into a dot: 12.50 becomes "12.5" (or "12,5", then "12.5"), and 10.00
                // becomes "10".
                string total = string.Format("{0:0.##}", order.Total);
                total = total.Replace(',', '.');


                // A zero or negative total never reaches the gateway and is reported as
                // AmtMissing.
                if (order.Total > 0) {
                    bool ret = payPalCaller.ShortcutExpressCheckout(total, ref token, ref retMsg);
                    if (ret) {
                        // Both cookies are named from the token so CheckoutOK can find them again
                        // from the token in its query string.
                        Response.Cookies.Add(new HttpCookie(token, total));
                        Response.Cookies.Add(new HttpCookie(token + "-order", order.Id.ToString()));
                        // On success retMsg holds the URL to send the client to, not an error
                        // text.
                        Response.Redirect(retMsg);
                    }else {
                        ViewData["ErrorMSG"] = retMsg;
                        return View("CheckoutError");
                    }
                }else {
                    ViewData["ErrorMSG"] = "AmtMissing";
                    return View("CheckoutError");
                }


              
                return View("CheckoutOK");
               
            }else {
                    return View("CheckoutError");
            }

            

        }

        [Authorize]
        public ActionResult CheckoutOK() {
            NVPAPICaller payPalCaller = new NVPAPICaller();

            string retMsg = "";
            string token = Request.QueryString["token"];
            string PayerID = Request.QueryString["payerId"];
            // If there is no cookie for this token, the error view is returned before anything is
            // parsed.
            HttpCookie cookie = Request.Cookies[token + "-order"];
            if (cookie == null)
                return View("CheckoutError");
            int id = int.Parse(cookie.Value);
      
            DAL.Order order = _repository.GetOrderById(id);
            // Rejects orders that belong to another client, comparing against the same numeric
            // identity name used when the order was created.
            if (order == null || order.IdCliente != int.Parse(User.Identity.Name))
                return View("CheckoutError");

            // May update PayerID and the order through ref; the payer id is kept in session only
            // when this call succeeds.
            bool ret = payPalCaller.GetShippingDetails(token, ref PayerID, ref order, ref retMsg);
            if (ret)
            {
                Session["payerId"] = PayerID;
              

            }
            else
            {
                ViewData["ErrorMSG"] = retMsg;
                return View("CheckoutError");
            }


            // The confirmed amount is rebuilt from the stored order with the same formatting as
            // the POST, not read from the total cookie.
            string total = string.Format("{0:0.##}", order.Total);
            total = total.Replace(',', '.');
            NVPCodec decoder = new NVPCodec();
            ret = payPalCaller.ConfirmPayment(total, token, PayerID, ref decoder ,ref retMsg);
            if (ret)
            {
                string transactionId = decoder["TRANSACTIONID"];
   
                // The gateway's transaction id is recorded on the order before it is saved.
                order.IdPaypal = transactionId;

                string transactionType = decoder["TRANSACTIONTYPE"];
                string paymentType = decoder["PAYMENTTYPE"];
                string orderTime = decoder["ORDERTIME"];
                string amt = decoder["AMT"];
                string currencyCode = decoder["CURRENCYCODE"];
                string feeAmt = decoder["FEEAMT"];
                string settleAmt = decoder["SETTLEAMT"];
                string taxAmt = decoder["TAXAMT"];
                string exchangeRate = decoder["EXCHANGERATE"];

            }
            else
            {
                ViewData["ErrorMSG"] = retMsg;
                return View("CheckoutError");
            }

            // Reached only when both gateway calls succeeded, so the order is saved with its
            // transaction id.
            _repository.ActualizaOrder(order);

            return View();
        }

    }

}
