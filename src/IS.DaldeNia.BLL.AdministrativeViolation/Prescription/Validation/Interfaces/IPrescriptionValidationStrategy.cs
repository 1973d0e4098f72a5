/*
 * Internal contracts for checking administrative prescriptions: a factory picks a validation
 * strategy for a given prescription, and that strategy checks it against a passed result and
 * parameters.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.Common;
using IS.DaldeNia.Platform.BLL.Param;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription.Validation.Interfaces
{
    internal interface IPrescriptionValidationStrategy
    {
        ValidateResult Validate(AdministrativePrescription item, ValidateResult result, BaseParamValidate baseParamValidate);
    }

    internal interface IPrescriptionValidationStrategyFactory
    {
        IPrescriptionValidationStrategy GetStrategy(AdministrativePrescription item);
    }
}
