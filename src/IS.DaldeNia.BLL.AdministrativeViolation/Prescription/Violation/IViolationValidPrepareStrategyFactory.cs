/*
 * Contract that returns the validate/prepare strategy matching a given prescription object
 * violation.
 */
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription.Violation
{
    public interface IViolationValidPrepareStrategyFactory
    {
        IValidPrepareStrategy GetStrategy(PrescriptionObjectViolation item);
    }
}
