using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Infrastructure;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription.Violation
{
    public interface IViolationValidPrepareStrategyFactory
    {
        IValidPrepareStrategy GetStrategy(PrescriptionObjectViolation item);
    }
}
