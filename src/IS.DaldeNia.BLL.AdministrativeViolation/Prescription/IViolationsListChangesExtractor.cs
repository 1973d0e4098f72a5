/*
 * Contract that builds a ViolationsListChanges from deserialized query parameters.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.Param;


namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription
{
    public interface IViolationsListChangesExtractor
    {
        ViolationsListChanges Extract(QueryParamDeserialize queryParamDeserialize);
    }
}
