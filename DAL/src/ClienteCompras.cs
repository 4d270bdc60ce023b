/*
 * A serializable row shape for one line of a client's orders, with no change tracker. It holds the
 * name, units, purchase date, unit price, total, gift data, expiry and discount.
 */
namespace DAL
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// One line of a client's orders, as the procedure PesqOrderDetails returns it.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ClienteCompras
    {
        [DataMember]
        public string Nome { get; set; }

        /// <summary>
        /// Units are the only non-nullable number, while every other value here may be absent.
        /// </summary>
        [DataMember]
        public int NUnidades { get; set; }

        [DataMember]
        public DateTime? DataCompra { get; set; }

        [DataMember]
        public decimal? ValorUn { get; set; }

        [DataMember]
        public decimal? Total { get; set; }

        [DataMember]
        public bool? Oferta { get; set; }

        [DataMember]
        public string NomeOferta { get; set; }

        [DataMember]
        public DateTime? Expira { get; set; }

        [DataMember]
        public bool? TemDesconto { get; set; }

        [DataMember]
        public decimal? ValorDesconto { get; set; }
    }
}
