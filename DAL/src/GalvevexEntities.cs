/*
 * An Entity Framework ObjectContext over the shop's data, with one ObjectSet per entity type.
 * Callers query and add through these sets and then persist with SaveChanges.
 */
namespace DAL
{
    using System.Data.Entity.Core.Objects;

    /// <summary>
    /// The shop's ObjectContext over the model Galvevex (csdl, ssdl, msl embedded in this assembly),
    /// opened from the connection string named GalvevexEntities.
    /// </summary>
    public class GalvevexEntities : ObjectContext
    {
        public GalvevexEntities()
            : base("name=GalvevexEntities", "GalvevexEntities")
        {
            // With proxies and lazy loading off, related objects load only when a query names them
            // with Include, as the cart and comment queries do. Otherwise a navigation stays empty
            // unless this context has already loaded the related row.
            ContextOptions.ProxyCreationEnabled = false;
            ContextOptions.LazyLoadingEnabled = false;
        }

        public ObjectSet<Cliente> Cliente { get { return CreateObjectSet<Cliente>("Cliente"); } }
        public ObjectSet<Deal> Deal { get { return CreateObjectSet<Deal>("Deal"); } }
        public ObjectSet<Parceiro> Parceiro { get { return CreateObjectSet<Parceiro>("Parceiro"); } }
        public ObjectSet<Order> Order { get { return CreateObjectSet<Order>("Order"); } }
        public ObjectSet<Settings> Settings { get { return CreateObjectSet<Settings>("Settings"); } }
        public ObjectSet<EnvioNewsletter> EnvioNewsletter { get { return CreateObjectSet<EnvioNewsletter>("EnvioNewsletter"); } }
        public ObjectSet<Comentario> Comentario { get { return CreateObjectSet<Comentario>("Comentario"); } }
        public ObjectSet<Cart> Cart { get { return CreateObjectSet<Cart>("Cart"); } }
    }
}
