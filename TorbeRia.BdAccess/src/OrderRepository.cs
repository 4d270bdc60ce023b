/*
 * Reads and writes orders through a GalvevexEntities context that each instance creates and keeps
 * for its whole lifetime, and logs failures through NLogLogger. FillOrderCliente prefills an
 * OrderViewModel from the customer record. CreateOrder stamps and saves a new order, then hands it
 * to a new ClienteRepository. GetOrdersCliente maps the rows of the PesqOrderDetails procedure
 * into ClienteComprasViewModel objects. Every method uses the same context, so the entities it
 * returns stay tracked by it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using TorbeRia.Logging;
using static TorbeRia.BdAccess.Order;
using System.Data;
using System.Data.Entity.Core.Objects;

namespace TorbeRia.BdAccess
{
    public class OrderRepository : IOrderRepository
    {
        private GalvevexEntities _entity;
        private ILogger log;

        public OrderRepository()
        {
            _entity = new GalvevexEntities();
            log = new NLogLogger();
        }

        public OrderViewModel FillOrderCliente(int id)
        {
            OrderViewModel ovm = new OrderViewModel();

            // SingleOrDefault returns null for an unknown id and throws if more than one customer
            // matches; a null cli then throws on the next line.
            Cliente cli = _entity.Cliente
                                .Where(x => x.Id == id)
                                .SingleOrDefault();

            ovm.CodPostal = cli.CodPostal;
            ovm.Email = cli.Email;
            ovm.Telefone = cli.Telefone;
            ovm.Morada = cli.Morada;
            ovm.Localidade = cli.Localidade;

            // The name is split on single spaces: "first middle last" gives PrimeiroNome "first"
            // and UltimoNome "last", so middle names are dropped, and a one-word name fills both
            // fields with that word.
            string[] nomes = cli.Nome.Split(' ');

            ovm.PrimeiroNome = nomes.First();
            ovm.UltimoNome = nomes.Last();                   

            return ovm;
        }

        public bool CreateOrder(ref DAL.Order order, int UserId, decimal Total)
        {
            try
            {
                // These three values are set here and replace whatever the caller already put in
                // them.
                order.Data = DateTime.Now;
                order.IdCliente = UserId;
                order.Total = Total;

                _entity.Order.AddObject(order);
                _entity.SaveChanges();

                // The customer update runs after SaveChanges, so the order row already exists; if
                // the update throws, the order stays saved but the method returns false.
                ClienteRepository cr = new ClienteRepository();

                cr.UpdateClienteOrder(order, UserId);

                return true;
            }
            catch (Exception e)
            {
                log.Error(e);
                return false;
            }
        }

        public void ActualizaOrder(DAL.Order order)
        {
            order.Pendente = true;
            
            // Attach links the passed order to this repository's context, so the order must not
            // already be tracked by another context.
            _entity.Order.Attach(order);
            _entity.SaveChanges();            
        }

        public DAL.Order GetOrderById(int id)
        {
            return _entity.Order
                        .Where(x => x.Id == id)
                        .SingleOrDefault();
        }

        public System.Collections.Generic.IEnumerable<ClienteComprasViewModel> GetOrdersCliente(int IdCliente)
        {
            // Calls PesqOrderDetails with fIdCliente set to the customer and fOrder fixed at 0.
            // The ObjectResult can be enumerated only once, and the Select below is deferred, so
            // callers get a sequence they can walk a single time.
            var query = _entity.ExecuteFunction<ClienteCompras>("PesqOrderDetails", new ObjectParameter("fIdCliente", IdCliente), new ObjectParameter("fOrder", 0));

            // A null Total or ValorDesconto becomes 0 and a null Oferta or TemDesconto becomes
            // false. DataCompra, ValorUn and Expira are cast directly, so a null in any of them
            // throws while the result is enumerated.
            return query.Select(y => new ClienteComprasViewModel
            {
                Descricao = y.Nome,
                Quantidade = y.NUnidades,
                Data = (DateTime)y.DataCompra,
                ValorUn = (decimal)y.ValorUn,
                Total = (y.Total == null) ? 0 : y.Total,
                Oferta = (y.Oferta == null) ? false : (bool)y.Oferta,
                NomeOferta = y.NomeOferta,
                Expira = (DateTime)y.Expira,
                TemDesconto = (y.TemDesconto == null) ? false : (bool)y.TemDesconto,
                ValorDesconto = (y.ValorDesconto == null) ? 0 : y.ValorDesconto,
            });
        }
    }
}
