/*
 * Puts a deal's offer data together with its partner's contact and location details in one object.
 * IDealRepository returns it from GetDayDeal and GetDealDetalhe.
 */
using System;
using System.Collections.Generic;
using TorbeRia.Logging;
using DAL;
using System.Data.Entity.Core.Objects;

namespace TorbeRia.BdAccess
{
    public class DealViewModel
    {
        public int Id { get; set; }
        public DateTime Expira { get; set; }
        public string Texto { get; set; }
        public string Imagem { get; set; }
        /// <summary>
        /// PrecoDesconto, PrecoVenda, Poupa and Desconto are strings, not decimals, so they must be
        /// parsed before any arithmetic is done on them.
        /// </summary>
        public string PrecoDesconto { get; set; }
        public string PrecoVenda { get; set; }       
        public string Poupa { get; set; }
        public string Desconto { get; set; }
        public int TotalComprado { get; set; }
        public int QtdMinima { get; set; }
        public int QtdMaxima { get; set; }        
        public string Descricao { get; set; }
        public List<string> Detalhes { get; set; }
        public bool Disponivel { get; set; }
        public bool DealOn { get; set; }

        /// <summary>
        /// The partner fields start here; Latitude and Longitude are also strings.
        /// </summary>
        public string NomeParceiro { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Apresentacao { get; set; }
        public string Morada { get; set; }
        public string Localidade { get; set; }
        public string CodPostal { get; set; }
        public string Telefone { get; set; }
        public string Email { get; set; }
    }
}
