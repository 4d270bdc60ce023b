/*
 * Declares deal reads by id, by name, for the day and as a side deal. It also declares quantities
 * sold, recent deals, a deal-and-name check and an order-detail quantity update.
 */
using System.Collections.Generic;
using DAL;

namespace TorbeRia.BdAccess
{
    public interface IDealRepository
    {
        IEnumerable<Deal> GetDeals();
        Deal GetDeal(int id);
        DealViewModel GetDayDeal();
        IEnumerable<QtdVendida> GetQtdVendida(int id);
        IEnumerable<Deal> GetDayDeals();
        bool VerificaDeal(int id, string nome);
        Deal GetDealByNome(string nome);
        IEnumerable<UltimosViewModel> GetUltimos();
        SideDealViewModel GetSideDeal();
        DealViewModel GetDealDetalhe(int id);
        ResultActualizar UpdateOrderDetailDeal(int id, int qtd);
    }
}
