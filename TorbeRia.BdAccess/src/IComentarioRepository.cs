/*
 * Declares comment access per deal: the list, the latest comment, the count and creation.
 * CreateComentario accepts any object and reports its result as a bool.
 */
using System;
using System.Collections.Generic;
using DAL;

namespace TorbeRia.BdAccess
{
    public interface IComentarioRepository
    {
        IEnumerable<Comentario> GetComentáriosDeal(int idDeal);
        IEnumerable<Comentario> GetUltimosComentários();
        Boolean CreateComentario(object comentario);
        Comentario GetUltimoComentarioDeal(int idDeal);
        int GetComentarioDealCount(int idDeal);
    }
}
