/*
 * Reads and writes deal comments through its own GalvevexEntities context. Every list read goes
 * through Recentes, which includes each comment's client and sorts newest first, breaking date
 * ties by the higher Id. CreateComentario stores a posted form for the current thread's signed-in
 * client and logs any failure instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using DAL;
using TorbeRia.Logging;

namespace TorbeRia.BdAccess
{
    public class ComentarioRepository : IComentarioRepository
    {
        private GalvevexEntities _entity;
        private ILogger log;

        public ComentarioRepository()
        {
            _entity = new GalvevexEntities();
            log = new NLogLogger();
        }

        public IEnumerable<Comentario> GetComentáriosDeal(int idDeal)
        {
            // Filtering after sorting keeps the newest-first order. The query runs only when it is
            // enumerated.
            return Recentes().Where(x => x.DealId == idDeal);
        }

        public IEnumerable<Comentario> GetUltimosComentários()
        {
            // Returns every comment in that order, with no count limit.
            return Recentes();
        }

        // comments with their client, newest first
        private IQueryable<Comentario> Recentes()
        {
            return _entity.Comentario.Include("Cliente").OrderByDescending(x => x.Data).ThenByDescending(x => x.Id);
        }

        /// <summary>
        /// Stores the posted form's DealId and Texto for the signed-in client, whose Id is the name
        /// of the signed-in identity.
        /// </summary>
        public Boolean CreateComentario(object comentario)
        {
            try
            {
                // Any other argument type throws InvalidCastException, which the catch turns into
                // false. A missing or non-numeric DealId or identity name fails the same way
                // through int.Parse.
                var form = (NameValueCollection)comentario;
                _entity.Comentario.AddObject(new Comentario
                {
                    DealId = int.Parse(form["DealId"]),
                    ClienteId = int.Parse(Thread.CurrentPrincipal.Identity.Name),
                    Texto = form["Texto"],
                    Data = DateTime.Now
                });
                _entity.SaveChanges();
                return true;
            }
            catch (Exception e)
            {
                log.Error(e);
                return false;
            }
        }

        public Comentario GetUltimoComentarioDeal(int idDeal)
        {
            // Because of the Recentes order, this is the deal's newest comment, or null when the
            // deal has none.
            return Recentes().FirstOrDefault(x => x.DealId == idDeal);
        }

        public int GetComentarioDealCount(int idDeal)
        {
            // Counts in the database without loading comments or their clients.
            return _entity.Comentario.Count(x => x.DealId == idDeal);
        }
    }
}
