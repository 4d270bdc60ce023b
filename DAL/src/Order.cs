/*
 * A self-tracking order header: date, the client's Id, total, the buyer's name, address and
 * contact copied onto the order, a Pendente flag and an IdPaypal string. Global.asax attaches the
 * checkout validation rules to this type.
 */
namespace DAL
{
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class Order : IObjectWithChangeTracker
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public System.DateTime Data { get; set; }

        /// <summary>
        /// A plain key value with no Cliente navigation, unlike Comentario.
        /// </summary>
        [DataMember]
        public int IdCliente { get; set; }

        [DataMember]
        public decimal Total { get; set; }

        [DataMember]
        public string PrimeiroNome { get; set; }

        [DataMember]
        public string UltimoNome { get; set; }

        [DataMember]
        public string Morada { get; set; }

        [DataMember]
        public string CodPostal { get; set; }

        [DataMember]
        public string Localidade { get; set; }

        [DataMember]
        public string Telefone { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public bool Pendente { get; set; }

        [DataMember]
        public string IdPaypal { get; set; }

        [DataMember]
        public ObjectChangeTracker ChangeTracker { get; set; } = new ObjectChangeTracker();
    }
}
