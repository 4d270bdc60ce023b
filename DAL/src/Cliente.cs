/*
 * A serializable self-tracking client record with a social identifier, a name, contact and address
 * fields, an optional birth date, and its Settings and Premios rows in trackable collections. A
 * new instance's tracker starts as Added.
 */
namespace DAL
{
    using System.Runtime.Serialization;

    /// <summary>
    /// IsReference keeps object identity through serialization, so one client reached from several
    /// comments is written once.
    /// </summary>
    [DataContract(IsReference = true)]
    public class Cliente : IObjectWithChangeTracker
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string IDSocial { get; set; }

        [DataMember]
        public string Nome { get; set; }

        [DataMember]
        public string Sexo { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Referencia { get; set; }

        [DataMember]
        public string UriImagem { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string Localidade { get; set; }

        [DataMember]
        public string Telefone { get; set; }

        /// <summary>
        /// Nullable, so a client may have no birth date.
        /// </summary>
        [DataMember]
        public System.DateTime? DataNascimento { get; set; }

        [DataMember]
        public string CodPostal { get; set; }

        [DataMember]
        public string Morada { get; set; }

        [DataMember]
        public TrackableCollection<Settings> Settings { get; set; } = new TrackableCollection<Settings>();

        [DataMember]
        public TrackableCollection<Premios> Premios { get; set; } = new TrackableCollection<Premios>();

        [DataMember]
        public ObjectChangeTracker ChangeTracker { get; set; } = new ObjectChangeTracker();
    }
}
