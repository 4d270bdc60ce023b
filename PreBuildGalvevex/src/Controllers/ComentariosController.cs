/*
 * Shows and adds customer comments for a deal. The GET Deal action lists a deal's comments and
 * puts its id into ViewData. The POST Deal action stores the submitted form and redirects back to
 * the GET action. LastComment renders a child summary of the newest comment with the total count,
 * or a placeholder when the deal has no comments.
 */
using System;
using System.Web;
using System.Web.Mvc;
using TorbeRia.BdAccess;

namespace PreBuildGalvevex.Controllers
{   
    public class ComentariosController : Controller
    {
        /// <summary>
        /// Repositorio para os comentários
        /// </summary>
        private IComentarioRepository _repository;

        /// <summary>
        /// Construtor responsável por inicializar o repositório
        /// </summary>
        public ComentariosController()
            : this(new ComentarioRepository()) { }

        /// <summary>
        /// Takes the concrete ComentarioRepository, and the default constructor supplies a new one.
        /// </summary>
        public ComentariosController(ComentarioRepository repository)
        {
            _repository = repository;
        }


        /// <summary>
        /// Método por defeito, devolve a vista Index.
        /// </summary>
        /// <returns>Vista Index</returns>
        public ActionResult Index()
        {
            return View();
        }


        /// <summary>
        /// Método GET que obtém os comentários para uma determinada promoção.
        /// </summary>
        /// <param name="id">Id da promoção</param>
        /// <returns>Vista Deal com os dados da promoção</returns>
        public ActionResult Deal(int id)
        {
            // The id is kept in ViewData for the view, and the POST action expects it back in the
            // DealId form field.
            ViewData["DealId"] = id;
            return View(_repository.GetComentáriosDeal(id));
        }

        /// <summary>
        /// Método POST que insere um comentário na base de dados associado a uma promoção.
        /// </summary>
        /// <param name="collection">Coleção de dados com a informação dos comentários preenchido no formulário</param>
        /// <returns>Voltar de novo a página com a informação de todos os comentários para a promoção (actualizada)</returns>
        [Authorize]
        [HttpPost]
        public ActionResult Deal(FormCollection collection)
        {
            // The whole form collection goes to the repository. Redirecting to the GET action
            // afterwards means a browser refresh reloads the list instead of posting again. DealId
            // must parse as a number, or int.Parse throws after the comment is already stored.
            _repository.CreateComentario(collection);
            return RedirectToAction("Deal", "Comentarios", new {id= int.Parse(collection["DealId"])});
        }

        /// <summary>
        /// Secção responsável pela visualização do último comentário a uma promoção
        /// </summary>
        /// <param name="id">Id da promoção</param>
        /// <returns>Devolve a vista última notícia do deal na view Deal</returns>
        [ChildActionOnly]
        public ActionResult LastComment(int id) {
            LastCommentViewModel lcvm;
            var comment = _repository.GetUltimoComentarioDeal(id);
            // When there is no comment, a fixed image and an invitation are shown and Total is 0,
            // without querying the count.
            if (comment != null)
            {
                lcvm = new LastCommentViewModel
                {
                    Imagem = comment.Cliente.UriImagem,
                    Mensagem = comment.Texto,
                    Total=_repository.GetComentarioDealCount(id),
                    DealId=id
                };
            }
            else
            {
                lcvm = new LastCommentViewModel
                {
                    Imagem = "~/Content/images/ecyu2wwn.gif",
                    Mensagem = "Seja o primeiro a fazer um comentário",
                    Total=0,
                    DealId=id
                };
            }
            return PartialView("LastComment", lcvm);
        }
            
    }
}
