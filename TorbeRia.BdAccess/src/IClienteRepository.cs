/*
 * Declares the customer data operations: lookups by id, social id or email, inserts including one
 * from RPX authentication details, and updates of profile, newsletter and settings. It also
 * declares reads of a customer's prizes and purchases.
 */
using System.Collections.Generic;
using DAL;
using RPXLib.Data;

namespace TorbeRia.BdAccess
{
    public interface IClienteRepository
    {
        IEnumerable<Cliente> GetClientes();
        Cliente GetClienteById(int id);
        Cliente GetClienteByIdSocial(string idSocial, string email);
        DadosCliente GetDadosCliente(int id);
        LoginHeader GetLoginHeader(int id);
        bool UpdateCliente(DadosCliente SrcCliente, int DestClienteID);        
        bool InsertCliente(Cliente cliente);        
        Cliente InsertClienteRPX(RPXAuthenticationDetails authenticationDetails);
        void UpdateTemNewsletter(string email, bool accao);
        Cliente GetClienteByEmail(string email, int id);
        Cliente GetClienteByEmailSocial(string email, string idSocial);
        SettingsViewModel GetClienteSettings(int idCliente);
        PremiosViewModel GetClientePremios(int idCliente);
        IEnumerable<ClienteComprasViewModel> GetComprasCliente(int idCliente);
        bool UpdateSettings(SettingsViewModel settings);

        /// <summary>
        /// OrderRepository.CreateOrder calls this right after the new order has been saved, passing
        /// the same order and user id.
        /// </summary>
        void UpdateClienteOrder(DAL.Order order, int userId);
    }
}
