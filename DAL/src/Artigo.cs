/*
 * A serializable self-tracking entity that ties an image to one Parceiro through ParceiroId and
 * keeps its Deal rows in a trackable collection. Its change tracker starts in the Added state.
 */
namespace DAL
{
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class Artigo : IObjectWithChangeTracker
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Imagem { get; set; }

        [DataMember]
        public int ParceiroId { get; set; }

        [DataMember]
        public Parceiro Parceiro { get; set; }

        [DataMember]
        public TrackableCollection<Deal> Deal { get; set; } = new TrackableCollection<Deal>();

        [DataMember]
        public ObjectChangeTracker ChangeTracker { get; set; } = new ObjectChangeTracker();
    }
}
