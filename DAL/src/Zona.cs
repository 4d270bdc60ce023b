/*
 * A self-tracking zone holding only its Id, which Localidade rows reference through ZonaId.
 */
namespace DAL
{
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class Zona : IObjectWithChangeTracker
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public ObjectChangeTracker ChangeTracker { get; set; } = new ObjectChangeTracker();
    }
}
