/*
 * A self-tracking text detail that belongs to one deal through DealId. Its tracker starts in the
 * Added state.
 */
namespace DAL
{
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class Detalhe : IObjectWithChangeTracker
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int DealId { get; set; }

        [DataMember]
        public Deal Deal { get; set; }

        [DataMember]
        public string Texto { get; set; }

        [DataMember]
        public ObjectChangeTracker ChangeTracker { get; set; } = new ObjectChangeTracker();
    }
}
