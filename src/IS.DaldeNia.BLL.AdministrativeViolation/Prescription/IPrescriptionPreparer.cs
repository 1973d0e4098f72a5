/*
 * Contract for preparing an administrative prescription. It takes the running prepare result, the
 * item read from the request and the execute type, and returns a prepare result.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Enums;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.Platform.BLL.Common;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;


namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription
{
    internal interface IPrescriptionPreparer
    {
        PrepareItemResult<AdministrativePrescription> Prepare(PrepareItemResult<AdministrativePrescription> prepResult, AdministrativePrescription jsonItem, ExecuteType executeType);
    }
}
