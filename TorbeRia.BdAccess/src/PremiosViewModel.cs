/*
 * Carries one prize credited to an account: description, value, date, active flag and kind.
 */
namespace TorbeRia.BdAccess
{
    using System;

    public class PremiosViewModel
    {
        public string Descricao { get; set; }
        public decimal Valor { get; set; }
        public DateTime Data { get; set; }
        public bool Activo { get; set; }
        public string TipoPremio { get; set; }
    }
}
