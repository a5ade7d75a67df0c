/*
 * Holds an extracellular fluid record: a value, integer ControlValue and Grade, a
 * Min/Max/Low/Top/Standard boundary set, and left and right arm, left and right leg, and trunk
 * values, plus the STDDATE string inherited from Entity.
 */
namespace Braledor.Api.Model
{
    public class ExtraCellularFluid : Entity
    {
        public long Id { get; set; }

        public decimal Value { get; set; }

        public int ControlValue { get; set; }

        public int Grade { get; set; }

        public decimal BoundaryMin { get; set; }

        public decimal BoundaryMax { get; set; }

        public decimal BoundaryLow { get; set; }

        public decimal BoundaryTop { get; set; }

        public decimal BoundaryStandard { get; set; }

        public decimal ArmLeftValue { get; set; }

        public decimal ArmRightValue { get; set; }

        public decimal LegLeftValue { get; set; }

        public decimal LegRightValue { get; set; }

        public decimal TrunkValue { get; set; }
    }
}
