/*
 * Holds the quantity sold of one deal with its availability and active flags;
 * IDealRepository.GetQtdVendida returns a sequence of these.
 */
namespace TorbeRia.BdAccess
{
    public class QtdVendida
    {
        public int QtdVend { get; set; }
        public bool Disponivel { get; set; }
        public int IdDeal { get; set; }
        public bool DealOn { get; set; }
    }
}
