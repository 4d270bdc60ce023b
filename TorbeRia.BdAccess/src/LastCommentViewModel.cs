/*
 * Holds the latest comment shown for a deal, with an image, the message and a total.
 */
namespace TorbeRia.BdAccess
{
    public class LastCommentViewModel
    {
        public string Imagem { get; set; }
        public string Mensagem { get; set; }
        public int Total { get; set; }
        public int DealId { get; set; }
    }
}
