/*
 * A client's display name and image address for the signed-in header.
 */
namespace TorbeRia.BdAccess
{
    public class LoginHeader
    {
        public string Nome { get; set; }
        public string UriImagem { get; set; }
    }
}
