/*
 * Contract that updates the violations on a prescription's prepare result using deserialized query
 * parameters and returns a prepare result.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.BLL.Param;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription
{
    public interface IViolationsListUpdater
    {
        PrepareItemResult<AdministrativePrescription> UpdateViolations(PrepareItemResult<AdministrativePrescription> prepResult, QueryParamDeserialize queryParamDeserialize);
    }
}
