/*
 * A self-tracking prize for one client with a description, value, date, Activo flag and kind,
 * linked by ClienteId and TipoPremioId.
 */
namespace DAL
{
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class Premios : IObjectWithChangeTracker
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int ClienteId { get; set; }

        [DataMember]
        public string Descricao { get; set; }

        [DataMember]
        public decimal Valor { get; set; }

        [DataMember]
        public System.DateTime Data { get; set; }

        [DataMember]
        public bool Activo { get; set; }

        [DataMember]
        public int TipoPremioId { get; set; }

        /// <summary>
        /// Filled only when a query includes it, because lazy loading is off in GalvevexEntities.
        /// </summary>
        [DataMember]
        public TipoPremio TipoPremio { get; set; }

        [DataMember]
        public ObjectChangeTracker ChangeTracker { get; set; } = new ObjectChangeTracker();
    }
}
