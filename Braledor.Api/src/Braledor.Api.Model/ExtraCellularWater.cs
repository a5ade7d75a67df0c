/*
 * Holds one extracellular water record. It has an overall Value with five boundary figures, then
 * left and right arm values, left and right leg values and a trunk value. Each of the arm, leg and
 * trunk regions has its own set of five boundaries. ExtraCellularWaterTypeConfiguration maps the
 * record to table AECW.
 */
namespace Braledor.Api.Model
{
    public class ExtraCellularWater : Entity
    {
        public long Id { get; set; }

        public decimal Value { get; set; }
        /// <summary>
        /// ControlValue and Grade are integers and, unlike the decimal members, get no explicit
        /// mapping in ExtraCellularWaterTypeConfiguration, so EF's conventions give them columns of
        /// the same name.
        /// </summary>
        public int ControlValue { get; set; }
        public int Grade { get; set; }

        public decimal BoundaryMin { get; set; }
        public decimal BoundaryMax { get; set; }
        public decimal BoundaryLow { get; set; }
        public decimal BoundaryTop { get; set; }
        public decimal BoundaryStandard { get; set; }

        public decimal ArmLeftValue { get; set; }
        public decimal ArmRightValue { get; set; }

        /// <summary>
        /// Each limb has one boundary set shared by both of its sides: the left and right values
        /// are compared against the same five figures.
        /// </summary>
        public decimal ArmBoundaryMin { get; set; }
        public decimal ArmBoundaryMax { get; set; }
        public decimal ArmBoundaryLow { get; set; }
        public decimal ArmBoundaryTop { get; set; }
        public decimal ArmBoundaryStandard { get; set; }

        public decimal LegLeftValue { get; set; }
        public decimal LegRightValue { get; set; }

        public decimal LegBoundaryMin { get; set; }
        public decimal LegBoundaryMax { get; set; }
        public decimal LegBoundaryLow { get; set; }
        public decimal LegBoundaryTop { get; set; }
        public decimal LegBoundaryStandard { get; set; }

        public decimal TrunkValue { get; set; }

        public decimal TrunkBoundaryMin { get; set; }
        public decimal TrunkBoundaryMax { get; set; }
        public decimal TrunkBoundaryLow { get; set; }
        public decimal TrunkBoundaryTop { get; set; }
        public decimal TrunkBoundaryStandard { get; set; }
    }
}
