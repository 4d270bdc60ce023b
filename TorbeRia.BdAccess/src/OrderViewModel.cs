/*
 * Declares the checkout rules for an order: the nested OrderViewModel carries validation and
 * display attributes that apply to DAL.Order, the order that checkout binds, through the metadata
 * provider that the site registers at start (MvcApplication.RegisterMetadata). Name, address,
 * postcode, locality and e-mail are required, and the phone is optional but checked by pattern.
 * Id, date, client and total are kept out of generated forms.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TorbeRia.BdAccess
{
    /// <summary>
    /// DataAnnotations matches metadata to Order by property name, so the object types declared in
    /// OrderViewModel are ignored and a renamed property silently loses its rules.
    /// </summary>
    [MetadataType(typeof(Order.OrderViewModel))]
    public class Order
    {

        public class OrderViewModel
        {
            [DisplayName("Primeiro Nome")]
            [Required(ErrorMessage = "Primeiro nome é obrigatório")]
            [StringLength(160)]
            public object PrimeiroNome { get; set; }

            [Required(ErrorMessage = "Ultimo nome é obrigatório")]
            [DisplayName("Ultimo Nome")]
            [StringLength(160)]
            public object UltimoNome { get; set; }

            [Required(ErrorMessage = "Morada é obrigatório")]
            [StringLength(250)]
            public object Morada { get; set; }
            /// <summary>
            /// RegularExpression must match the whole value, so "1000" and "1000-123" pass but
            /// "1000-12" fails; a length of 8 fits the longest valid form.
            /// </summary>
            [StringLength(8)]
            [RegularExpression(@"\d{4}(-\d{3})?", ErrorMessage = "Código postal inválido")]
            [DisplayName("Código Postal")]
            [Required(ErrorMessage = "Código postal é obrigatório")]
            public object CodPostal { get; set; }
            [Required(ErrorMessage = "Localidade é obrigatório")]
            [StringLength(40)]
            public object Localidade { get; set; }
            /// <summary>
            /// Not required: an empty phone skips the pattern, and any given value must be exactly
            /// nine digits.
            /// </summary>
            [RegularExpression(@"[0-9]{9}", ErrorMessage = "Telefone inválido")]
            public string Telefone { get; set; }
            [Required(ErrorMessage = "Email é obrigatório")]
            [RegularExpression(@"^(([A-Za-z0-9]+_+)|([A-Za-z0-9]+\-+)|([A-Za-z0-9]+\.+)|([A-Za-z0-9]+\++))*[A-Za-z0-9]+@((\w+\-+)|(\w+\.))*\w{1,63}\.[a-zA-Z]{2,6}$", ErrorMessage = "Email inválido")]
            public string Email { get; set; }


            /// <summary>
            /// Kept out of scaffolded edit and display templates, so the customer never fills these
            /// four fields.
            /// </summary>
            [ScaffoldColumn(false)]
            public object Id { get; set; }

            [ScaffoldColumn(false)]
            public object Data { get; set; }

            [ScaffoldColumn(false)]
            public object IdCliente { get; set; }

            [ScaffoldColumn(false)]
            public object Total { get; set; }
        }
    }
}
