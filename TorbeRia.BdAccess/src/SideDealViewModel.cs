/*
 * Carries a deal's title, image and identifier, all as strings.
 */
namespace TorbeRia.BdAccess
{
    public class SideDealViewModel
    {
        public string Titulo { get; set; }
        public string Imagem { get; set; }
        public string IdDeal { get; set; }
    }
}
