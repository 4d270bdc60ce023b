/*
 * Describes one entry of the recent deals list from IDealRepository.GetUltimos, with name, prices,
 * savings, units bought, link and image. Unlike in DealViewModel, its prices and savings are
 * decimals.
 */
using System;

namespace TorbeRia.BdAccess
{
    public class UltimosViewModel
    {
        public string Nome { get; set; }
        public string Descricao { get; set; }
        public int Comprados { get; set; }
        public decimal Preco { get; set; }
        public decimal Valor { get; set; }
        public decimal Poupa { get; set; }
        public int DealId { get; set; }
        public string DealLink { get; set; }
        public string Image { get; set; }
        public DateTime Data { get; set; }
        public bool Disponivel { get; set; }
    }
}
