/*
 * Tests of the order repository that fill the order form from a client, save an order with its
 * total, and record the payment state. Each test makes its own client, so orders never mix with
 * other tests' rows.
 */
using TorbeRia.BdAccess;
using Xunit;

namespace Tests
{
    public class OrderRepositoryTests
    {
        private readonly OrderRepository repository = new OrderRepository();

        [Fact]
        public void FillOrderClienteSplitsTheName()
        {
            var ovm = repository.FillOrderCliente(Db.NewCliente().Id);
            // The default name "Ana Maria Silva" splits into its first and last words, and the
            // middle name is dropped.
            Assert.Equal("Ana", ovm.PrimeiroNome);
            Assert.Equal("Silva", ovm.UltimoNome);
            Assert.Equal("Porto", ovm.Localidade);
        }

        [Fact]
        public void CreateOrderSavesItAndCopiesNameAndAddressOntoTheClient()
        {
            var cliente = Db.NewCliente();
            var order = new DAL.Order { PrimeiroNome = "Rui", UltimoNome = "Costa", Morada = "Rua A 2", CodPostal = "4000-123", Localidade = "Gaia", Email = cliente.Email };
            // The order is passed by ref, and CreateOrder sets order.Id, which the read below
            // uses.
            Assert.True(repository.CreateOrder(ref order, cliente.Id, 45M));

            var saved = new OrderRepository().GetOrderById(order.Id);
            Assert.Equal(cliente.Id, saved.IdCliente);
            Assert.Equal(45M, saved.Total);
            // A newly saved order has Pendente false.
            Assert.False(saved.Pendente);
            var dados = new ClienteRepository().GetDadosCliente(cliente.Id);
            // The order's names and address overwrite the client's stored data, with the first and
            // last names joined as "Rui Costa".
            Assert.Equal("Rui Costa", dados.Nome);
            Assert.Equal("Gaia", dados.Localidade);
            Assert.Equal("4000-123", dados.CodPostal);
        }

        [Fact]
        public void ActualizaOrderSavesPendenteAndIdPaypal()
        {
            var order = new DAL.Order { PrimeiroNome = "Rui", UltimoNome = "Costa" };
            repository.CreateOrder(ref order, Db.NewCliente().Id, 20M);
            var loaded = repository.GetOrderById(order.Id);
            loaded.IdPaypal = "TX-1";
            // Only IdPaypal changed on the loaded order, yet the update stores Pendente as true.
            repository.ActualizaOrder(loaded);

            var saved = new OrderRepository().GetOrderById(order.Id);
            Assert.True(saved.Pendente);
            Assert.Equal("TX-1", saved.IdPaypal);
        }
    }
}
