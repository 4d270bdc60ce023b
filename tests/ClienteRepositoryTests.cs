/*
 * xUnit tests of ClienteRepository against a database. Each test builds its own clients, and the
 * tests cover creation from sign-in details, profile and header reads, e-mail uniqueness on
 * update, settings round trips, prizes and order lines. Reads after a write often use a new
 * repository, so the values come from the database and not from the first repository's context.
 */
using System;
using System.Linq;
using RPXLib.Data;
using TorbeRia.BdAccess;
using Xunit;

namespace Tests
{
    public class ClienteRepositoryTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own repository.
        /// </summary>
        private readonly ClienteRepository repository = new ClienteRepository();

        [Fact]
        public void InsertClienteRPXCreatesClientWithSettingsAndNewsletter()
        {
            var cliente = Db.NewCliente();
            // Looks up by IDSocial alone, passing null for the e-mail.
            var found = repository.GetClienteByIdSocial(cliente.IDSocial, null);
            Assert.Equal(cliente.Id, found.Id);
            Assert.Equal("~/Content/images/ecyu2wwn.gif", found.UriImagem);
            var settings = repository.GetClienteSettings(cliente.Id);
            Assert.NotNull(settings);
            // A new client's settings come with the newsletter switch on.
            Assert.True(settings.TemNewsLetter);

            // a profile without an address still makes a client
            Assert.NotNull(repository.InsertClienteRPX(new RPXAuthenticationDetails { Identifier = "http://id/" + Guid.NewGuid().ToString("N"), Name = new RPXName { Formatted = "Rui" } }));
        }

        [Fact]
        public void DadosClienteAndLoginHeader()
        {
            var cliente = Db.NewCliente();
            var dados = repository.GetDadosCliente(cliente.Id);
            Assert.Equal("Porto", dados.Localidade);
            Assert.Equal(cliente.Email, dados.Email);
            Assert.Equal("Ana Maria Silva", repository.GetLoginHeader(cliente.Id).Nome);
        }

        [Fact]
        public void UpdateClienteRefusesAnotherClientsEmail()
        {
            var outro = Db.NewCliente();
            var cliente = Db.NewCliente();
            var dados = repository.GetDadosCliente(cliente.Id);
            dados.Email = outro.Email;
            // Taking another client's e-mail makes UpdateCliente return false rather than throw.
            Assert.False(repository.UpdateCliente(dados, cliente.Id));

            // A fresh, unique e-mail lets the same update succeed.
            dados.Email = Guid.NewGuid().ToString("N") + "@example.com";
            dados.Morada = "Rua Nova 1";
            Assert.True(repository.UpdateCliente(dados, cliente.Id));
            // A new repository reads from the database, which shows the update was saved.
            var saved = new ClienteRepository().GetDadosCliente(cliente.Id);
            Assert.Equal("Rua Nova 1", saved.Morada);
            Assert.Equal(dados.Email, saved.Email);
        }

        [Fact]
        public void SettingsRoundTripWithTheNewsletterSwitch()
        {
            var cliente = Db.NewCliente();
            var settings = repository.GetClienteSettings(cliente.Id);
            settings.DealExpire = true;
            settings.TemNewsLetter = false;
            // Both the DealExpire column and the newsletter switch must survive the round trip.
            Assert.True(repository.UpdateSettings(settings));
            var saved = new ClienteRepository().GetClienteSettings(cliente.Id);
            Assert.True(saved.DealExpire);
            Assert.False(saved.TemNewsLetter);
        }

        [Fact]
        public void ClientePremiosIsTheClientsPrizeOrNull()
        {
            var cliente = Db.NewCliente();
            // A client with no prize gives null, not an empty object.
            Assert.Null(repository.GetClientePremios(cliente.Id));
            // Adds an active prize of kind 1 with value 5 for this client.
            Db.Execute("INSERT INTO Premios (ClienteId, TipoPremioId, Descricao, Valor, Data, Activo) VALUES (@p0, 1, 'Amigo', 5, NOW(), 1)", cliente.Id);
            var premio = new ClienteRepository().GetClientePremios(cliente.Id);
            // TipoPremio here is the kind's name, which is expected to be Referência for kind 1.
            Assert.Equal("Referência", premio.TipoPremio);
            Assert.Equal(5M, premio.Valor);
        }

        [Fact]
        public void ComprasClienteAreTheLinesOfTheClientsOrders()
        {
            var cliente = Db.NewCliente();
            var order = new DAL.Order { PrimeiroNome = "Ana", UltimoNome = "Silva" };
            // The header total of 35 differs from the line added below, so the later checks read
            // the line, not the header.
            Assert.True(new OrderRepository().CreateOrder(ref order, cliente.Id, 35M));
            // Two units of deal 1 at 15 each, marked as a gift for Rui.
            Db.Execute("INSERT INTO OrderDetail (OrderId, DealId, Quantidade, ValorUn, Oferta, NomePara) VALUES (@p0, 1, 2, 15, 1, 'Rui')", order.Id);

            var compra = repository.GetComprasCliente(cliente.Id).Single();
            Assert.Equal("Jantar para dois", compra.Descricao);
            // The total is quantity times unit price: 2 × 15 = 30.
            Assert.Equal(30M, compra.Total);
            Assert.Equal("Rui", compra.NomeOferta);
            Assert.True(compra.Oferta);
            Assert.True(compra.TemDesconto);
            // The inserted line sets no discount, so the expected 50 comes from deal 1's data.
            Assert.Equal(50M, compra.ValorDesconto);
        }
    }
}
