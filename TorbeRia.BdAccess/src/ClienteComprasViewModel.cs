/*
 * Carries one purchase line for a customer. OrderRepository.GetOrdersCliente fills it from the
 * PesqOrderDetails procedure and turns null totals, offer flags and discount flags into zero or
 * false.
 */
using System;
using TorbeRia.BdAccess;

namespace TorbeRia.BdAccess
{
    public class ClienteComprasViewModel
    {
        public string Descricao { get; set; }
        public DateTime Data { get; set; }
        public decimal ValorUn { get; set; }
        public int Quantidade { get; set; }
        public decimal? Total { get; set; }
        public bool Oferta { get; set; }
        public string NomeOferta { get; set; }
        public DateTime Expira { get; set; }
        public bool TemDesconto { get; set; }
        public decimal? ValorDesconto { get; set; }
    }
}
