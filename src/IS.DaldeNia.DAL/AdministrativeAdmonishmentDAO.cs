/*
 * Data access for admonishments and their object violations; each class is an AbstractDAO over the
 * shared unit of work. Only the object violation view DAO adds anything, a static Id-matching
 * helper.
 */
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.AdministrativeViolation
{
    /// <summary>
    /// The three admonishment DAOs share one entity type and add nothing to AbstractDAO.
    /// </summary>
    public class AdminstrativeAdmonishmentDAO : AbstractDAO<AdministrativeAdmonishment>
    {
        public AdminstrativeAdmonishmentDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    /// <summary>
    /// Список адм. предостережений
    /// </summary>
    public class AdministrativeAdmonishmentViewWebDAO : AbstractDAO<AdministrativeAdmonishment>
    {
        public AdministrativeAdmonishmentViewWebDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    /// <summary>
    /// Реестр адм. предостережений
    /// </summary>
    public class RegisterAdministrativeAdmonishmentViewWebDAO : AbstractDAO<AdministrativeAdmonishment>
    {
        public RegisterAdministrativeAdmonishmentViewWebDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    public class AdmonishmentObjectViolationDAO : AbstractDAO<AdmonishmentObjectViolation>
    {
        public AdmonishmentObjectViolationDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    public class AdmonishmentObjectViolationViewWebDAO : AbstractDAO<AdmonishmentObjectViolation>
    {
        public AdmonishmentObjectViolationViewWebDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Индекс хранимого нарушения, которому соответствует присланное (по Id), иначе -1
        /// </summary>
        public static int TryGetAnalogIndex(List<AdmonishmentObjectViolation> violations, AdmonishmentObjectViolation violation)
        {
            // Matches on Id alone and returns the first hit. With stored Ids 4 and 9, an incoming
            // violation with Id 9 gives 1 and one with Id 5 gives -1. The violation must be
            // non-null whenever the list is non-empty.
            return violations.FindIndex(x => x.Id == violation.Id);
        }
    }
}
