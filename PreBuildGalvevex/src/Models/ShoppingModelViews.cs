/*
 * View models for buying: ShoppingCartAddViewModel is the JSON that ActualizaValor returns after a
 * quantity change, and OrderDetailViewModel carries the purchase summary that Comprar renders.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace PreBuildGalvevex.Models
{
    public class ShoppingCartAddViewModel
    {
        public string Message { get; set; }
        public int Quantidade { get; set; }
        public bool Error { get; set; }
        public decimal ValorUn { get; set; }
        public decimal CartTotal{ get; set; }
        public int AddId { get; set; }
    }

    //Página para confirmar os últimos dados antes do pagamento
    public class OrderDetailViewModel
    {
        public string IdCart { get; set; } //idcarrinho
        public int Quantidade { get; set; }//qtd
        /// <summary>
        /// Holds the quantity options 1 to 5 built by GenerateNumbers.
        /// </summary>
        public List<SelectListItem> ListaItems { get; set; }
        public decimal ValorUn{ get; set; } //deal
        public decimal Total { get; set; }
        public List<string> Detalhes{ get; set; }
        public bool Oferta { get; set; }
        /// <summary>
        /// Comprar does not set EmailDest through NomePara, so they start empty or false.
        /// </summary>
        public string EmailDest { get; set; }
        public bool EuImprimo { get; set; }
        public string Mensagem { get; set; }
        public string NomeDe { get; set; }
        public string NomePara { get; set; }
        public string Descricao { get; set; } //Deal
        public int DealId { get; set; } //Deal
        public string Texto { get; set; } //Deal
        public string Imagem { get; set; } //Deal
    }
}
