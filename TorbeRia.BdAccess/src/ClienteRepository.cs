/*
 * Reads and writes client records through one GalvevexEntities context that the repository creates
 * itself. It returns clients or projections of them (profile data, login header, settings, prize)
 * and inserts clients either directly or from RPX social-login details. It also updates profiles,
 * settings and contact fields taken from an order. Newsletter subscriptions are rows in
 * EnvioNewsletter keyed by email, and UpdateTemNewsletter adds or removes them for the update,
 * insert and settings paths. Most write methods catch exceptions, log them and return false or
 * null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using DAL;
using RPXLib.Data;
using TorbeRia.Logging;

namespace TorbeRia.BdAccess
{
    public class ClienteRepository : IClienteRepository
    {
        /// <summary>
        /// The one context for the repository's lifetime; entities returned from it stay tracked,
        /// so any later SaveChanges call in this class persists edits made to them.
        /// </summary>
        private GalvevexEntities _entity;
        private ILogger log;

        public ClienteRepository()
        {
            _entity = new GalvevexEntities();
            log = new NLogLogger();
        }

        public IEnumerable<Cliente> GetClientes()
        {
            // The query is returned unexecuted, so each enumeration hits the database and needs
            // this context still alive.
            return _entity.Cliente.Select(x => x);
        }

        public Cliente GetClienteById(int id)
        {
            // Null when no row has the Id; throws if more than one does.
            return _entity.Cliente.Where(x => x.Id == id).SingleOrDefault();
        }

        public Cliente GetClienteByIdSocial(string idSocial, string email)
        {
            try
            {
                // Matches by social id or by email, so if one client matches the id and another
                // the email, SingleOrDefault throws; that is logged and returned as null, just
                // like no match.
                return _entity.Cliente.Where(x => x.IDSocial == idSocial || x.Email == email).SingleOrDefault();
            }
            catch (InvalidOperationException e)
            {
                log.Error(e);
                return null;
            }
        }

        public DadosCliente GetDadosCliente(int id)
        {
            // Projection runs in the database and fetches only these columns; null when the id is
            // not found.
            return _entity.Cliente.Where(x => x.Id == id)
                         .Select(x => new DadosCliente
                             {
                                 Id = x.Id,
                                 Nome = x.Nome,
                                 DataNascimento = x.DataNascimento,
                                 Sexo = x.Sexo,
                                 Email = x.Email,
                                 Localidade = x.Localidade,
                                 CodPostal = x.CodPostal,
                                 Morada = x.Morada,
                                 Telefone = x.Telefone
                             }).SingleOrDefault();
        }

        public LoginHeader GetLoginHeader(int id)
        {
            return _entity.Cliente.Where(x => x.Id == id)
                                  .Select(x => new LoginHeader
                                             {
                                                 Nome = x.Nome,
                                                 UriImagem = x.UriImagem
                                             }).SingleOrDefault();
        }

        public bool UpdateCliente(DadosCliente SrcCliente, int DestClienteID)
        {

            try
            {
                // Refuses the update when a client other than SrcCliente.Id already uses the new
                // email; the check excludes SrcCliente.Id, not DestClienteID.
                if (GetClienteByEmail(SrcCliente.Email, SrcCliente.Id) != null) return false;

                // A missing client gives null here, and the next line then throws
                // NullReferenceException, which the catch turns into false.
                var DestCliente = GetClienteById(DestClienteID);

                // On an email change the old address, if any, is unsubscribed; only when there was
                // no old address is the new one subscribed.
                if (DestCliente.Email != SrcCliente.Email)
                {
                    if (DestCliente.Email != null) UpdateTemNewsletter(DestCliente.Email, false);
                    else UpdateTemNewsletter(SrcCliente.Email, true);
                }

                // The map is configured on every call with the static AutoMapper API, then copies
                // same-named properties onto the tracked DestCliente before saving.
                Mapper.CreateMap<DadosCliente, Cliente>();
                Mapper.Map<DadosCliente, Cliente>(SrcCliente, DestCliente);
                _entity.SaveChanges();
                return true;
            }
            catch (Exception e)
            {
                log.Error(e);
                return false;
            }
        }

        public bool InsertCliente(Cliente cliente)
        {
            try
            {
                _entity.Cliente.AddObject(cliente);
                _entity.SaveChanges();
                return true;
            }
            catch (Exception e)
            {
                log.Error(e);
                return false;
            }
        }

        public Cliente InsertClienteRPX(RPXAuthenticationDetails authenticationDetails)
        {
            
            try
            {
                // Gender "male" in any case gives "M", any other non-null value "F"; Referencia is
                // a GUID with dashes removed (32 hex chars); the verified email wins over the
                // plain one; a default image path fills in a missing photo.
                Cliente cliente = new DAL.Cliente()
                {
                    IDSocial = authenticationDetails.Identifier,
                    Nome = authenticationDetails.Name.Formatted,
                    Sexo = authenticationDetails.Gender != null ? (authenticationDetails.Gender.ToUpper() == "MALE" ? "M" : "F") : null,
                    DisplayName = authenticationDetails.PreferredUsername,
                    Referencia = Guid.NewGuid().ToString().Replace("-", ""),
                    UriImagem = authenticationDetails.PhotoUrl ?? "~/Content/images/ecyu2wwn.gif",
                    Email = authenticationDetails.VerifiedEmail ?? authenticationDetails.Email,
                    Localidade = authenticationDetails.Address != null ? authenticationDetails.Address.Region : null,
                    Telefone = authenticationDetails.PhoneNumber
                };

                //Data Nascimento
                DateTime date;
                // Birthday is kept only if DateTime.TryParse accepts it; otherwise DataNascimento
                // stays unset.
                if (authenticationDetails.Birthday != null && DateTime.TryParse(authenticationDetails.Birthday, out date))
                {
                    cliente.DataNascimento = date;
                }

                //Newsletter associada ao email
                if (cliente.Email != null) UpdateTemNewsletter(cliente.Email, true);

                _entity.Cliente.AddObject(cliente);

                // Each social-login client gets one default Settings row, saved together with the
                // client.
                cliente.Settings.Add(new Settings());
                
                _entity.SaveChanges();
                return cliente;
            }
            catch (Exception e)
            {
	            // Any failure is logged and the caller gets null rather than a client.
	            log.Error(e);
	            return null;
            }
        }

        /// <summary>
        /// Single throws when the email has no row (or several), and the catch adds a row only when
        /// activating; an existing row is deleted only when deactivating. SaveChanges sits outside
        /// the try, so it also commits other pending changes in the shared context and its
        /// exceptions reach the caller.
        /// </summary>
        public void UpdateTemNewsletter(string email, bool Activamail)
        {
            try
            {
                EnvioNewsletter mail = _entity.EnvioNewsletter.Where(x => x.Email == email).Single();
                if (!Activamail)
                    _entity.EnvioNewsletter.DeleteObject(mail);
            }
            catch (Exception)
            {
                if (Activamail)
                    _entity.EnvioNewsletter.AddObject(new EnvioNewsletter() { Email = email });
            }

            _entity.SaveChanges();

        }

        public Cliente GetClienteByEmail(string email, int id)
        {
           // Looks for a different client with this email; UpdateCliente uses a non-null result to
           // reject duplicates.
           return _entity.Cliente.Where(x => x.Email == email && x.Id != id).SingleOrDefault();
        }

        public Cliente GetClienteByEmailSocial(string email, string idSocial)
        {
            return _entity.Cliente.Where(x => x.Email == email && x.IDSocial != idSocial).SingleOrDefault();
        }

        public SettingsViewModel GetClienteSettings(int idCliente)
        {
            // Fetches the email first, then the settings; TemNewsLetter is an EnvioNewsletter
            // subquery on that email. Null when the client has no Settings row.
            var email = _entity.Cliente.Where(x => x.Id == idCliente).Select(x => x.Email).SingleOrDefault();
            return _entity.Settings.Where(x => x.ClienteId == idCliente)
                                   .Select(x => new SettingsViewModel
                                              {
                                                  ClienteId = x.ClienteId,
                                                  DealExpire = x.DealExpire,
                                                  FriendReferenced = x.FriendReferenced,
                                                  PremioAdicionado = x.PremioAdicionado,
                                                  TemNewsLetter = _entity.EnvioNewsletter.Any(e => e.Email == email)
                                              }).SingleOrDefault();
        }

        public PremiosViewModel GetClientePremios(int idCliente)
        {
            // Eager-loads prizes and their TipoPremio; ?. gives null for a missing client, and
            // SingleOrDefault throws if the client has more than one prize.
            Premios premios = _entity.Cliente.Include("Premios.TipoPremio").Where(x => x.Id == idCliente).SingleOrDefault()?.Premios.SingleOrDefault();

            return premios == null ? null : new PremiosViewModel()
                                   {
                                       Descricao = premios.Descricao,
                                       Valor = premios.Valor,
                                       Data = premios.Data,
                                       Activo = premios.Activo,
                                       TipoPremio = premios.TipoPremio.Nome,
                                   };
         
        }

        public IEnumerable<ClienteComprasViewModel> GetComprasCliente(int idCliente)
        {
            // Orders come from a new OrderRepository, not from this repository's context.
            var ordersRepository = new OrderRepository();
            return ordersRepository.GetOrdersCliente(idCliente);
        }

        public bool UpdateSettings(SettingsViewModel settings)
        {
            try
            {
                var set = _entity.Settings.Where(c => c.ClienteId == settings.ClienteId).SingleOrDefault();
                var email = _entity.Cliente.Where(x => x.Id == settings.ClienteId).Select(x => x.Email).SingleOrDefault();
                Mapper.CreateMap<SettingsViewModel, Settings>();
                // Settings are saved before the newsletter update, so a failure there leaves the
                // settings already stored.
                Mapper.Map<SettingsViewModel, Settings>(settings, set);
                _entity.SaveChanges();

                UpdateTemNewsletter(email, settings.TemNewsLetter);
                return true;
            }
            catch (Exception e)
            {
                log.Error(e);
                return false;
            }
        }


        public void UpdateClienteOrder(DAL.Order order, int userId)
        {
            try
            {
                var user = GetClienteById(userId);

                // Nome becomes first and last name joined by one space. Only the exception message
                // is logged, and void return leaves callers unaware of failure.
                user.Nome = order.PrimeiroNome + " " + order.UltimoNome;
                user.Morada = order.Morada;
                user.CodPostal = order.CodPostal;
                user.Localidade = order.Localidade;
                user.Telefone = order.Telefone;
                _entity.SaveChanges();
            }
            catch (Exception e)
            {
                log.Error(e.Message);
            }
        }
    }
}
