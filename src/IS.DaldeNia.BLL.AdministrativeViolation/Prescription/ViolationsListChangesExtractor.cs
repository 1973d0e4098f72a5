/*
 * Reads the updated and deleted violation arrays from a request's deserialized parameters and
 * returns them together as a ViolationsListChanges.
 */
using System;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.Param;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription
{
    internal class ViolationsListChangesExtractor : IViolationsListChangesExtractor
    {
        public ViolationsListChanges Extract(QueryParamDeserialize queryParamDeserialize)
        {
            try
            {
                var updatedViolations =
                    queryParamDeserialize.GetObject<PrescriptionObjectViolation[]>("UpdatedViolations");

                var deletedViolations =
                    queryParamDeserialize.GetObject<PrescriptionObjectViolation[]>("DeletedViolations");

                // Null values become empty arrays, so consumers can iterate both lists without
                // null checks.
                if (updatedViolations is null)
                {
                    updatedViolations = new PrescriptionObjectViolation[0];
                }

                if (deletedViolations is null)
                {
                    deletedViolations = new PrescriptionObjectViolation[0];
                }

                return new ViolationsListChanges
                {
                    UpdatedViolations = updatedViolations,
                    DeletedViolations = deletedViolations
                };
            }
            catch (Exception ex)
            {
                // Any failure while reading is rethrown with a message about extracting
                // violations-list changes, with the original exception as the inner one.
                throw new Exception("Возникли проблемы при извлечении изменений списка нарушений", ex);
            }
        }
    }
}
