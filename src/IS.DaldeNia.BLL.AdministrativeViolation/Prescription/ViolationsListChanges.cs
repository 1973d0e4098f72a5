/*
 * Holds the violation entries to update and to delete that a request carries.
 */
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription
{
    public class ViolationsListChanges
    {
        public PrescriptionObjectViolation[] UpdatedViolations { get; set; }
        public PrescriptionObjectViolation[] DeletedViolations { get; set; }
    }
}
