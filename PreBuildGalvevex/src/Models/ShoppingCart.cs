/*
 * The session's cart: one Cart row a deal, keyed by the cart id that the session keeps. Prices are
 * the deals' discounted prices; CreateOrder turns the lines into the order's lines.
 */
using System;
using System.Linq;
using System.Web;
using DAL;

namespace PreBuildGalvevex.Models
{
    public class ShoppingCart
    {
        public const string CartSessionKey = "CartId";

        private GalvevexEntities _entity = new GalvevexEntities();
        private string ShoppingCartId { get; set; }

        public static ShoppingCart GetCart(HttpContextBase context)
        {
            var cart = new ShoppingCart();
            cart.ShoppingCartId = cart.GetCartId(context);
            return cart;
        }

        public string GetCartId(HttpContextBase context)
        {
            if (context.Session[CartSessionKey] == null)
            {
                context.Session[CartSessionKey] = Guid.NewGuid().ToString();
            }
            return context.Session[CartSessionKey].ToString();
        }

        private IQueryable<Cart> Linhas()
        {
            return _entity.Cart.Include("Deal").Where(c => c.IdSession == ShoppingCartId);
        }

        /// <summary>
        /// Puts the deal into the cart with quantity 1; a deal already there keeps its one line.
        /// </summary>
        public void AddToCart(Deal deal, bool oferta)
        {
            var linha = Linhas().SingleOrDefault(c => c.DealId == deal.Id);
            if (linha == null)
            {
                linha = new Cart { IdSession = ShoppingCartId, DealId = deal.Id };
                _entity.Cart.AddObject(linha);
            }
            linha.Quantidade = 1;
            linha.Oferta = oferta;
            _entity.SaveChanges();
        }

        /// <summary>
        /// Sets the quantity of the deal's line.
        /// </summary>
        public void AddToCart(int id, int qtd)
        {
            var linha = Linhas().SingleOrDefault(c => c.DealId == id);
            if (linha != null)
            {
                linha.Quantidade = qtd;
                _entity.SaveChanges();
            }
        }

        public decimal GetTotalByID(int id)
        {
            return Total(Linhas().Where(c => c.DealId == id));
        }

        public decimal GetTotal()
        {
            return Total(Linhas());
        }

        private static decimal Total(IQueryable<Cart> linhas)
        {
            return linhas.Sum(c => (decimal?)c.Quantidade * c.Deal.PrecoDesconto) ?? 0;
        }

        /// <summary>
        /// Turns the cart's lines into the order's lines, adds their quantities to the deals and
        /// empties the cart.
        /// </summary>
        public void CreateOrder(Order order)
        {
            foreach (var linha in Linhas().ToList())
            {
                var oferta = linha.DadosOferta;
                linha.Deal.OrderDetail.Add(new OrderDetail
                {
                    OrderId = order.Id,
                    Quantidade = linha.Quantidade,
                    ValorUn = linha.Deal.PrecoDesconto,
                    Oferta = linha.Oferta,
                    DadosOferta = new DadosOferta { EmailDest = oferta.EmailDest, EuImprimo = oferta.EuImprimo, Mensagem = oferta.Mensagem, NomeDe = oferta.NomeDe, NomePara = oferta.NomePara }
                });
                linha.Deal.TotalComprado += linha.Quantidade;
                _entity.Cart.DeleteObject(linha);
            }
            _entity.SaveChanges();
        }
    }
}
