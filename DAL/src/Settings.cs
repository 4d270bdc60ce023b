/*
 * A self-tracking record of three boolean switches, DealExpire, FriendReferenced and
 * PremioAdicionado, for the client given by ClienteId.
 */
namespace DAL
{
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class Settings : IObjectWithChangeTracker
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int ClienteId { get; set; }

        [DataMember]
        public bool DealExpire { get; set; }

        [DataMember]
        public bool FriendReferenced { get; set; }

        [DataMember]
        public bool PremioAdicionado { get; set; }

        [DataMember]
        public ObjectChangeTracker ChangeTracker { get; set; } = new ObjectChangeTracker();
    }
}
