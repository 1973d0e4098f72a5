/*
 * Chooses how an AdministrativePrescription is validated. Prescriptions with at least one
 * PrescriptionObjectViolation go to the new strategy, and those without go to the old strategy,
 * which checks only the factory number or GRZ. Both strategies are built once in the constructor
 * and handed out again on every call.
 */
using System.Linq;
using IS.DaldeNia.BLL.AdministrativeViolation.Prescription.Validation.Interfaces;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.Platform.BLL.Common;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription.Validation
{
    internal class PrescriptionValidationStrategyFactory : IPrescriptionValidationStrategyFactory
    {
        readonly PrescriptionOldValidationStrategy _oldStrategy;
        readonly PrescriptionNewValidationStrategy _newStrategy;

        public PrescriptionValidationStrategyFactory(IPersonViewDAO personViewDAO)
        {
            _oldStrategy = new PrescriptionOldValidationStrategy();
            _newStrategy = new PrescriptionNewValidationStrategy(personViewDAO);
        }

        public IPrescriptionValidationStrategy GetStrategy(AdministrativePrescription item)
        {
            // Any() throws if the collection is null, so callers must pass a prescription whose
            // violation collection is set, even if it is empty.
            if (item.PrescriptionObjectViolation.Any())
            {
                return _newStrategy;
            }
            else
            {
                return _oldStrategy;
            }
        }
    }
}
