/*
 * Holds one client's e-mail notification choices, keyed by ClienteId; each Portuguese DisplayName
 * is the question a view shows as the label for that switch.
 */
using System.ComponentModel;

namespace TorbeRia.BdAccess
{
    public class SettingsViewModel
    {
        public int ClienteId { get; set; }
        [DisplayName("Negócio estiver a expirar?")]
        public bool DealExpire { get; set; }
        [DisplayName("Referência fizer uma compra?")]
        public bool FriendReferenced { get; set; }
        [DisplayName("Adicionado um prémio à sua conta?")]
        public bool PremioAdicionado { get; set; }
        [DisplayName("Newsletter com novidades?")]
        public bool TemNewsLetter { get; set; }
    }
}
