/*
 * Declares partner lookups, either by id or as the full list.
 */
using System.Collections.Generic;
using DAL;

namespace TorbeRia.BdAccess
{
    public interface IparceiroRepository
    {
        Parceiro GetParceiroById(int id);
        IEnumerable<Parceiro> GetParceiros();
    }
}
