/*
 * Tests of the deal and partner repositories against the seed rows, where deal 1 is the day deal
 * and deal 2 is the side deal "Massagem relaxante". They check the view models built from those
 * rows, the sold-quantity flags, the order of the latest deals, the id-and-name check, and the
 * price worked out for a quantity.
 */
using System.Linq;
using TorbeRia.BdAccess;
using Xunit;

namespace Tests
{
    public class DealRepositoryTests
    {
        private readonly DealRepository repository = new DealRepository();

        [Fact]
        public void DayDealAndSideDealComeFromTheSeed()
        {
            Assert.Equal(1, repository.GetDayDeal().Id);
            var side = repository.GetSideDeal();
            Assert.Equal("2-Massagem relaxante", side.IdDeal);
            Assert.Equal("Massagem relaxante de uma hora em Lisboa", side.Titulo);
        }

        [Fact]
        public void DetailViewModelCarriesDiscountPartnerAndDetails()
        {
            var deal = repository.GetDealDetalhe(1);
            Assert.Equal("50 %", deal.Desconto);
            // The decimal separator follows the culture, so commas are turned into dots before the
            // comparison.
            Assert.Equal("20.00 €", deal.Poupa.Replace(',', '.'));
            Assert.Equal("Restaurante Ribeira", deal.NomeParceiro);
            Assert.Equal("41.1406", deal.Latitude);
            Assert.Equal("-8.6131", deal.Longitude);
            // The details come back in no fixed order, so they are sorted before the comparison.
            Assert.Equal(new[] { "Entrada, prato principal e sobremesa", "Válido de segunda a quinta" }, deal.Detalhes.OrderBy(x => x));
        }

        [Fact]
        public void SoldQuantityTellsAvailabilityAndWhetherTheDealIsOn()
        {
            var below = repository.GetQtdVendida(2).Single();
            // Other tests raise TotalComprado through purchases, so QtdVend is compared with a
            // fresh read of the deal and not with a fixed number.
            Assert.Equal(repository.GetDeal(2).TotalComprado, below.QtdVend);
            Assert.True(below.Disponivel);
            Assert.False(below.DealOn);
            var on = repository.GetQtdVendida(1).Single();
            Assert.True(on.DealOn);
            Assert.True(on.Disponivel);
        }

        [Fact]
        public void LatestDealsComeNewestFirst()
        {
            var ultimos = repository.GetUltimos().ToList();
            Assert.Equal(new[] { 1, 2 }, ultimos.Select(x => x.DealId));
            // In this list Poupa is a decimal (15.00 for deal 2), while the detail view model
            // gives it as formatted text.
            Assert.Equal(15.00M, ultimos[1].Poupa);
        }

        [Fact]
        public void VerificaDealAcceptsOnlyAnExistingIdWithItsName()
        {
            // The id and the name must belong to the same deal: the right name with the wrong id,
            // an unknown id, or only part of the name all fail.
            Assert.True(repository.VerificaDeal(2, "Massagem relaxante"));
            Assert.False(repository.VerificaDeal(1, "Massagem relaxante"));
            Assert.False(repository.VerificaDeal(99, "Massagem relaxante"));
            Assert.False(repository.VerificaDeal(2, "Massagem"));
        }

        [Fact]
        public void UpdateOrderDetailDealGivesUnitPriceAndTotal()
        {
            // Deal 2 costs 45, so a quantity of 3 gives 45 × 3 = 135.
            var res = repository.UpdateOrderDetailDeal(2, 3);
            Assert.Equal(45M, res.ValorUn);
            Assert.Equal(135M, res.Total);
        }

        [Fact]
        public void PartnerComesWithItsLocations()
        {
            var parceiros = new ParceiroRepository();
            // Partner 2 is seeded with exactly one location.
            Assert.Equal("-9.1436", parceiros.GetParceiroById(2).GeoLocal.Single().Longitude);
            Assert.Equal(new[] { 1, 2 }, parceiros.GetParceiros().Select(x => x.Id).OrderBy(x => x));
        }
    }
}
