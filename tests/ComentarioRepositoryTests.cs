/*
 * Tests of the comment repository against the shared database. The Post helper signs a client in
 * by setting the thread principal and then sends the form values through CreateComentario. The
 * tests then read counts and latest comments back through repository instances.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using TorbeRia.BdAccess;
using Xunit;

namespace Tests
{
    public class ComentarioRepositoryTests
    {
        private readonly ComentarioRepository repository = new ComentarioRepository();

        private bool Post(int clienteId, string dealId, string texto)
        {
            // The identity name is the client id as text, and the stored comment takes its author
            // from it (the Cliente.Id check below relies on this), so the principal must be set
            // before CreateComentario runs.
            Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(clienteId.ToString()), null);
            return repository.CreateComentario(new NameValueCollection { { "DealId", dealId }, { "Texto", texto } });
        }

        [Fact]
        public void CommentsAreStoredForTheSignedInClientAndReadNewestFirst()
        {
            var cliente = Db.NewCliente();
            // Other tests may already have commented on deal 2 in the shared database, so the
            // count is taken first and the check is count + 2.
            int count = repository.GetComentarioDealCount(2);
            Assert.True(Post(cliente.Id, "2", "Primeiro"));
            Assert.True(Post(cliente.Id, "2", "Segundo"));

            // A fresh repository does the reads, so the checks do not rest on state kept by the
            // instance that wrote.
            var comentarios = new ComentarioRepository();
            Assert.Equal(count + 2, comentarios.GetComentarioDealCount(2));
            var ultimo = comentarios.GetUltimoComentarioDeal(2);
            Assert.Equal("Segundo", ultimo.Texto);
            Assert.Equal(cliente.Id, ultimo.Cliente.Id);
            Assert.Equal("Segundo", comentarios.GetComentáriosDeal(2).First().Texto);
            // The latest comments span all deals, so "Segundo" only has to be among the first two.
            Assert.Contains(comentarios.GetUltimosComentários().Take(2), x => x.Texto == "Segundo");
        }

        [Fact]
        public void CreateComentarioRefusesAFormWithoutADeal()
        {
            Assert.False(Post(Db.NewCliente().Id, "", "Sem promoção"));
        }

        [Fact]
        public void AValidCommentAfterARefusedOneIsStored()
        {
            var cliente = Db.NewCliente();
            // The principal set by this refused post stays on the thread and is the author of the
            // next, direct create.
            Assert.False(Post(cliente.Id, "997", "Sem promoção"));
            Assert.True(new ComentarioRepository().CreateComentario(new NameValueCollection { { "DealId", "1" }, { "Texto", "Depois " + cliente.Id } }));
            Assert.Equal("Depois " + cliente.Id, repository.GetUltimoComentarioDeal(1).Texto);
        }

        [Fact]
        public void DealWithoutCommentsHasNoLastComment()
        {
            // A deal with no comments gives null for the last comment and zero for the count, not
            // an exception.
            Assert.Null(repository.GetUltimoComentarioDeal(99));
            Assert.Equal(0, repository.GetComentarioDealCount(99));
        }
    }
}
