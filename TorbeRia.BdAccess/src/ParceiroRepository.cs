/*
 * Reads partners, each with its GeoLocal entries loaded, through one entity context created per
 * repository instance.
 */
using System.Collections.Generic;
using System.Linq;
using DAL;

namespace TorbeRia.BdAccess
{
    public class ParceiroRepository : IparceiroRepository
    {
        private GalvevexEntities _entity;

        public ParceiroRepository()
        {
            _entity = new GalvevexEntities();
        }

        public Parceiro GetParceiroById(int id)
        {
            // Null when no partner has this Id.
            return (from x in _entity.Parceiro.Include("GeoLocal") where x.Id == id select x).SingleOrDefault();
        }


        public IEnumerable<Parceiro> GetParceiros()
        {
            // Deferred query; it runs only when enumerated.
            return _entity.Parceiro.Include("GeoLocal").Select(x => x);
        }
    }
}
