/*
 * Declares order operations: prefilling order data from a customer, creating, updating and
 * fetching orders, and listing a customer's purchases.
 */
using System.Collections.Generic;
using static TorbeRia.BdAccess.Order;
using DAL;

namespace TorbeRia.BdAccess
{
    public interface IOrderRepository
    {
        OrderViewModel FillOrderCliente(int id);
        /// <summary>
        /// The order is passed by ref; OrderRepository only sets its fields and saves it.
        /// </summary>
        bool CreateOrder(ref DAL.Order order, int UserId, decimal Total);
        void ActualizaOrder(DAL.Order order);
        DAL.Order GetOrderById(int id);

        IEnumerable<ClienteComprasViewModel> GetOrdersCliente(int IdCliente);
    }
}
