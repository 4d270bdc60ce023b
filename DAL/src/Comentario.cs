/*
 * A self-tracking comment: one client's dated text on one deal, linked by DealId and ClienteId.
 */
namespace DAL
{
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class Comentario : IObjectWithChangeTracker
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int DealId { get; set; }

        [DataMember]
        public Deal Deal { get; set; }

        [DataMember]
        public int ClienteId { get; set; }

        [DataMember]
        public Cliente Cliente { get; set; }

        [DataMember]
        public string Texto { get; set; }

        [DataMember]
        public System.DateTime Data { get; set; }

        [DataMember]
        public ObjectChangeTracker ChangeTracker { get; set; } = new ObjectChangeTracker();

        /// <summary>
        /// Its signature fits ObjectStateChanging. When the new state is Deleted, the comment marks
        /// itself deleted too, which also turns its own tracking on. Any other state is ignored.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    }
}
