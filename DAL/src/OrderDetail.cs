/*
 * A self-tracking order line holding the quantity and unit price of one deal in one order, with a
 * gift flag and gift data.
 */
namespace DAL
{
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class OrderDetail : IObjectWithChangeTracker
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int OrderId { get; set; }

        [DataMember]
        public int DealId { get; set; }

        [DataMember]
        public Deal Deal { get; set; }

        [DataMember]
        public int Quantidade { get; set; }

        [DataMember]
        public decimal ValorUn { get; set; }

        [DataMember]
        public bool Oferta { get; set; }

        /// <summary>
        /// A new line starts with empty gift data rather than null. ShoppingCart copies each gift
        /// field into a fresh instance instead of sharing the cart's.
        /// </summary>
        [DataMember]
        public DadosOferta DadosOferta { get; set; } = new DadosOferta();

        [DataMember]
        public ObjectChangeTracker ChangeTracker { get; set; } = new ObjectChangeTracker();
    }
}
