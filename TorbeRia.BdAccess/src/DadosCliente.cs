/*
 * A plain, untracked shape for a client's editable profile, whose birth date may be absent.
 */
using System;

namespace TorbeRia.BdAccess
{
    public class DadosCliente
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public DateTime? DataNascimento { get; set; }
        public string Sexo { get; set; }
        public string Email { get; set; }
        public string Localidade { get; set; }
        public string CodPostal { get; set; }
        public string Morada { get; set; }
        public string Telefone { get; set; }
    }
}
