/*
 * Checks an AdministrativePrescription that is routed here because it has no per-object
 * violations, requiring a factory number or a GRZ on the prescription itself.
 */
using IS.DaldeNia.BLL.AdministrativeViolation.Prescription.Validation.Interfaces;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.Common;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription.Validation
{
    internal class PrescriptionOldValidationStrategy : IPrescriptionValidationStrategy
    {
        public ValidateResult Validate(AdministrativePrescription item, ValidateResult result, BaseParamValidate baseParamValidate)
        {
            // The error fires only when both fields are null, so an empty string in either one
            // counts as filled. The same result object is returned with the error added.
            if (item.WorkNumber == null && item.GrzNumber == null)
            {
                result.AddError($"Необходимо заполнить заводской номер или ГРЗ.", Platform.BLL.MessageType.Error);
                return result;
            }

            return result;
        }
    }
}
