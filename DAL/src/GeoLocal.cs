/*
 * A self-tracking coordinate pair for one Parceiro. Latitude and Longitude are stored as strings,
 * so any numeric parsing is left to whoever reads them.
 */
namespace DAL
{
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class GeoLocal : IObjectWithChangeTracker
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int ParceiroId { get; set; }

        [DataMember]
        public Parceiro Parceiro { get; set; }

        [DataMember]
        public string Latitude { get; set; }

        [DataMember]
        public string Longitude { get; set; }

        [DataMember]
        public ObjectChangeTracker ChangeTracker { get; set; } = new ObjectChangeTracker();
    }
}
