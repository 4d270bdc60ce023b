/*
 * A self-tracking locality that belongs to one Zona through ZonaId and keeps its Deal rows in a
 * trackable collection.
 */
namespace DAL
{
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class Localidade : IObjectWithChangeTracker
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int ZonaId { get; set; }

        [DataMember]
        public Zona Zona { get; set; }

        [DataMember]
        public TrackableCollection<Deal> Deal { get; set; } = new TrackableCollection<Deal>();

        [DataMember]
        public ObjectChangeTracker ChangeTracker { get; set; } = new ObjectChangeTracker();
    }
}
