/*
 * Prescription version of the strategy contract: validate a prescription object violation into a
 * ValidateResult and prepare it inside a PrepareItemResult.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.Common;
using IS.DaldeNia.Platform.BLL.Infrastructure;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription.Violation
{
    public interface IValidPrepareStrategy
    {
        void Validate(PrescriptionObjectViolation item, ValidateResult result);
        void Prepare(PrepareItemResult<PrescriptionObjectViolation> result);
    }
}
