/*
 * Signs a client in through the RPX sign-in service: the service's widget posts a token to
 * HandleResponse, whose details find the client or create it; the forms cookie then carries the
 * client's Id, which the other controllers read from User.Identity.Name.
 */
using System.Web.Mvc;
using PreBuildGalvevex.Models;
using RPXLib;
using TorbeRia.BdAccess;

namespace PreBuildGalvevex.Controllers
{
    public class RPXAuthenticationController : Controller
    {
        private IClienteRepository _repository;
        private IFormsAuthenticationService _formsService;

        public RPXAuthenticationController()
            : this(new ClienteRepository(), new FormsAuthenticationService()) { }

        public RPXAuthenticationController(IClienteRepository repository, IFormsAuthenticationService formsService)
        {
            _repository = repository;
            _formsService = formsService;
        }

        /// <summary>
        /// Página de entrada, com o widget do RPX
        /// </summary>
        public ActionResult Login(string ReturnUrl)
        {
            ViewData["ReturnUrl"] = ReturnUrl;
            return View();
        }

        public ActionResult HandleResponse(string token, string ReturnUrl)
        {
            var details = new RPXService().GetAuthenticationDetails(token);
            if (details == null)
                return RedirectToAction("Login", new { ReturnUrl });

            var cliente = _repository.GetClienteByIdSocial(details.Identifier, details.VerifiedEmail ?? details.Email)
                          ?? _repository.InsertClienteRPX(details);
            _formsService.SignIn(cliente.Id.ToString(), false);
            return Redirect(string.IsNullOrEmpty(ReturnUrl) ? "~/" : ReturnUrl);
        }
    }
}
