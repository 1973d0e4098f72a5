/*
 * Data access for prescriptions and their object violations over the shared unit of work. Most
 * classes are plain AbstractDAO subclasses. The register DAO builds its rows from stored
 * prescriptions, and the object violation view DAO adds a static Id-matching helper.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.AdministrativeViolation
{
    public class AdministrativePrescriptionDAO : AbstractDAO<AdministrativePrescription>
    {
        public AdministrativePrescriptionDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    /// <summary>
    /// Список адм. предписаний
    /// </summary>
    public class AdministrativePrescriptionViewWebDAONew : AbstractDAO<AdministrativePrescription>
    {
        public AdministrativePrescriptionViewWebDAONew(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    /// <summary>
    /// Реестр адм. предписаний: строки из хранимых предписаний
    /// </summary>
    public class AdministrativePrescriptionViewNewDAO : AbstractDAO<AdministrativePrescriptionView>
    {
        public AdministrativePrescriptionViewNewDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Replaces AbstractDAO's rows with one AdministrativePrescriptionView per stored
        /// prescription, keeping its Id so rows line up with prescriptions.
        /// </summary>
        protected override IEnumerable<object> Rows()
        {
            // Note the casing change: WorkOnLine_Id on the prescription becomes WorkOnline_Id on
            // the view.
            return uow.Items<AdministrativePrescription>().Select(x => new AdministrativePrescriptionView
            {
                Id = x.Id,
                OperationDate = x.OperationDate,
                WorkOnline_Id = x.WorkOnLine_Id,
                Inspectorate_Id = x.Inspectorate_Id
            });
        }
    }

    public class PrescriptionObjectViolationDAO : AbstractDAO<PrescriptionObjectViolation>
    {
        public PrescriptionObjectViolationDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    public class PrescriptionObjectViolationViewWebDAO : AbstractDAO<PrescriptionObjectViolation>
    {
        public PrescriptionObjectViolationViewWebDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Индекс хранимого нарушения, которому соответствует присланное (по Id), иначе -1
        /// </summary>
        public static int TryGetAnalogIndex(List<PrescriptionObjectViolation> violations, PrescriptionObjectViolation violation)
        {
            // Returns the first stored violation with the same Id, or -1. Id is the only
            // criterion, so other fields do not affect the match.
            return violations.FindIndex(x => x.Id == violation.Id);
        }
    }
}
