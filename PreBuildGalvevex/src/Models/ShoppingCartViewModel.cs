using System.Collections.Generic;
using System.Web.Mvc;
using DAL;


namespace PreBuildGalvevex.Models 
{
    public class ShoppingCartViewModel
    {
        public List<Cart> CartItems { get; set; }
        public decimal CartTotal { get; set; }

        //Atributo que contem uma lista de opções 
        public List<SelectListItem> ListaItems{ get; set; }
    }
}
