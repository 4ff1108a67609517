/*
 * One extraordinary future event in a given year. Next to its FutureEventType it has optional
 * integer, decimal, second-person decimal and place fields.
 */
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;

namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    public class FutureEventDto
    {
        public int Id { get; set; }
        public int Year { get; set; }
        public SubsequentOrdinaryTaxationFutureEventType FutureEventType { get; set; }
        public int? IntAmount { get; set; }
        public decimal? DecimalAmount { get; set; }
        public decimal? DecimalAmountSecondPerson { get; set; }
        public ZipCityDto ZipCity { get; set; }
    }
}
