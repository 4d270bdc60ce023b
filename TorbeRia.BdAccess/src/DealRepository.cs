/*
 * Reads deals from the entity context and turns them into view models for listings, detail pages
 * and order totals. Each repository instance creates one context in its constructor, and every
 * method queries through it. Queries returned without being materialized run against that same
 * context when they are enumerated. Detail views come from GetDeal or a fixed-Id lookup and pass
 * through ReturnDealViewModel, which adds the partner, its first location and the detail lines,
 * and computes the discount text and availability flags. ResultActualizar carries the unit price
 * and line total back from the order update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using System.Globalization;

namespace TorbeRia.BdAccess
{
    public class DealRepository : IDealRepository
    {
        /// <summary>
        /// Shared by all methods; it lives as long as the repository.
        /// </summary>
        private GalvevexEntities _entity;

        public DealRepository()
        {
            _entity = new GalvevexEntities();
        }

        public IEnumerable<Deal> GetDeals()
        {
            // Returns a deferred query with Artigo and Localidade.Zona loaded; it runs against
            // _entity only when enumerated.
            return _entity.Deal.Include("Artigo").Include("Localidade.Zona").Select(x => x);
        }

        public Deal GetDeal(int id)
        {
            // Null when no deal has this Id; Artigo and Detalhe are loaded because
            // ReturnDealViewModel reads both.
            return (from x in _entity.Deal.Include("Artigo").Include("Detalhe") where x.Id == id select x).SingleOrDefault();
        }

        public DealViewModel GetDayDeal()
        {
            // Same query as GetDeal, but fixed to Id 1.
            Deal deal = (from b in _entity.Deal.Include("Artigo").Include("Detalhe") where b.Id == 1 select b).SingleOrDefault();
            return ReturnDealViewModel(deal); 
        }

        public IEnumerable<QtdVendida> GetQtdVendida(int id)
        {
            // Projected inside the query, so at most one row comes back. Disponivel is true while
            // fewer than QuantidadeMaxima have been bought. DealOn is true when TotalComprado lies
            // between QuantidadeMinima and QuantidadeMaxima inclusive: min 10, max 50 and total 50
            // give Disponivel false and DealOn true.
            return _entity.Deal.Where(x => x.Id == id).Select(x => new QtdVendida {QtdVend=x.TotalComprado,
            Disponivel = (x.QuantidadeMaxima > x.TotalComprado) ? true : false,
            IdDeal = x.Id,
            DealOn = (x.QuantidadeMinima <= x.TotalComprado && x.QuantidadeMaxima >= x.TotalComprado) ? true : false});
        }

        public IEnumerable<DAL.Deal> GetDayDeals()
        {
            return _entity.Deal.Include("Artigo").Include("Localidade.Zona").Select(x => x);
        }

        /// <summary>
        /// True only if a deal with this id exists and the single deal whose Descricao equals nome
        /// has that same id. Any exception, such as SingleOrDefault finding several matches, yields
        /// false.
        /// </summary>
        public bool VerificaDeal(int id, string nome)
        {
            try
            {
                Deal deal = GetDeal(id);
                if (deal == null)
                    return false;
                deal = GetDealByNome(nome);
                if (deal == null || deal.Id != id)
                    return false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public Deal GetDealByNome(string nome)
        {
            return _entity.Deal.Include("Artigo").Where(x => x.Descricao == nome).SingleOrDefault();
        }

        public IEnumerable<UltimosViewModel> GetUltimos()
        {
            // Newest Data first.
            var deals = _entity.Deal.Include("Artigo").OrderByDescending(x => x.Data);
            List<UltimosViewModel> list = new List<UltimosViewModel>();
            // Enumerating here runs the query, so the list is returned fully materialized.
            foreach (Deal item in deals)
            {
                // Poupa is the saving per unit: PrecoVenda 40 and PrecoDesconto 30 give 10.
                list.Add(new UltimosViewModel { Nome = item.Texto, Descricao = item.Descricao, Data = item.Data,DealId=item.Id,DealLink=""
                ,Disponivel=item.Disponivel,Image=item.Artigo.Imagem,Preco=item.PrecoDesconto,Valor=item.PrecoVenda,Poupa=(item.PrecoVenda-item.PrecoDesconto),Comprados=item.TotalComprado});
            }
            return list;
        }

        public SideDealViewModel GetSideDeal()
        {
            // Fixed Id 2.
            Deal deal = _entity.Deal.Include("Artigo").Where(x => x.Id == 2).SingleOrDefault();
            // IdDeal joins Id and Descricao with a hyphen: 2 and "abc" give "2-abc".
            return new SideDealViewModel()
            {
                Titulo = deal.Texto,
                Imagem = deal.Artigo.Imagem,
                IdDeal = deal.Id + "-" + deal.Descricao
            };
        }


        public DealViewModel GetDealDetalhe(int id)
        {
            var deal = GetDeal(id);
            return ReturnDealViewModel(deal);

        }

        private DealViewModel ReturnDealViewModel(Deal deal)
        {
            // Discount as a whole percentage of PrecoVenda. PrecoDesconto 30 and PrecoVenda 40
            // give 30*100/40/100 = 0.75, and 1 - 0.75 = 0.25 is formatted as "25 %" under the
            // invariant culture.
            string auxdesconto = (1M - (deal.PrecoDesconto * 100 / deal.PrecoVenda / 100)).ToString("P0",CultureInfo.InvariantCulture);
            // The partner is fetched separately by deal.ParceiroId, with its locations loaded.
            Parceiro parceiro = (from p in _entity.Parceiro.Include("GeoLocal") where p.Id == deal.ParceiroId select p).SingleOrDefault();
            // With no location, a blank GeoLocal is used, so Latitude and Longitude take its
            // default values.
            GeoLocal geo = parceiro.GeoLocal.FirstOrDefault() ?? new GeoLocal();
            List<string> lstdetalhe = new List<string>();
            // Detail lines are copied as plain text in the order Detalhe enumerates them.
            foreach (Detalhe item in deal.Detalhe)
            {
                lstdetalhe.Add(item.Texto);
            }

            // Prices use "F" (two decimals, current culture) plus a euro sign. Disponivel and
            // DealOn follow the same rules as in GetQtdVendida.
            return new DealViewModel
            {
                Id = deal.Id,
                Desconto = auxdesconto,
                Descricao = deal.Descricao,
                Expira = deal.Expira,
                Imagem = deal.Artigo.Imagem,
                Poupa = (deal.PrecoVenda - deal.PrecoDesconto).ToString("F") + " €",
                PrecoDesconto = deal.PrecoDesconto.ToString("F") + " €",
                PrecoVenda = deal.PrecoVenda.ToString("F") + " €",
                QtdMaxima = deal.QuantidadeMaxima,
                QtdMinima = deal.QuantidadeMinima,
                Texto = deal.Texto,
                TotalComprado = deal.TotalComprado,
                NomeParceiro = parceiro.Nome,
                Latitude = geo.Latitude,
                Longitude = geo.Longitude,
                Detalhes = lstdetalhe,
                Apresentacao = parceiro.Apresentacao,
                Morada = parceiro.Morada,
                Localidade = parceiro.Localidade,
                CodPostal = parceiro.CodPostal,
                Telefone = parceiro.Telefone,
                Email = parceiro.Email,
                Disponivel = deal.QuantidadeMaxima <= deal.TotalComprado ? false : true,
                DealOn = deal.QuantidadeMinima <= deal.TotalComprado && deal.QuantidadeMaxima >= deal.TotalComprado ? true : false
            };
        }

        public ResultActualizar UpdateOrderDetailDeal(int id, int qtd)
        {
            Deal deal = GetDeal(id);
            // Total is the unit price times qtd: 7.50 × 3 = 22.50. qtd is not checked, so zero
            // gives 0 and a negative value gives a negative total.
            return new ResultActualizar { ValorUn = deal.PrecoDesconto, Total = deal.PrecoDesconto * qtd };
        }
    }

    /// <summary>
    /// Plain holder for the unit price and line total returned by UpdateOrderDetailDeal.
    /// </summary>
    public class ResultActualizar
    {
        decimal _valorun;
        decimal _total;

        public decimal ValorUn
        {
            get { return _valorun; }
            set { _valorun = value; }
        }

        public decimal Total
        {
            get { return _total; }
            set { _total = value; }
        }

    }
}
