/*
 * Declares the contract for validating and preparing an admonishment violation for one machinery
 * kind. It also declares the factory that picks that contract's implementation for a given
 * violation record.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.Common;
using IS.DaldeNia.Platform.BLL.Infrastructure;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Admonishment.Violation
{
    public interface IValidPrepareStrategy
    {
        void Validate(AdmonishmentObjectViolation item, ValidateResult result);
        void Prepare(PrepareItemResult<AdmonishmentObjectViolation> result);
    }

    public interface IViolationValidPrepareStrategyFactory
    {
        IValidPrepareStrategy GetStrategy(AdmonishmentObjectViolation item);
    }
}
