namespace DAL
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The gift data of a cart line or an order line; raises ComplexPropertyChanging before a value
    /// changes, so that the owner is marked as modified.
    /// </summary>
    [DataContract(IsReference = true)]
    public class DadosOferta : INotifyComplexPropertyChanging
    {
        private string _emailDest;
        private bool _euImprimo;
        private string _mensagem;
        private string _nomeDe;
        private string _nomePara;

        public event EventHandler ComplexPropertyChanging;

        [DataMember]
        public string EmailDest { get { return _emailDest; } set { Changing(); _emailDest = value; } }

        [DataMember]
        public bool EuImprimo { get { return _euImprimo; } set { Changing(); _euImprimo = value; } }

        [DataMember]
        public string Mensagem { get { return _mensagem; } set { Changing(); _mensagem = value; } }

        [DataMember]
        public string NomeDe { get { return _nomeDe; } set { Changing(); _nomeDe = value; } }

        [DataMember]
        public string NomePara { get { return _nomePara; } set { Changing(); _nomePara = value; } }

        private void Changing()
        {
            if (ComplexPropertyChanging != null)
            {
                ComplexPropertyChanging(this, EventArgs.Empty);
            }
        }
    }
}
