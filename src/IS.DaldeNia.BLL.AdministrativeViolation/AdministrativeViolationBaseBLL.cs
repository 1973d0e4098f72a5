/*
 * Read-side logic over the violation view. List queries go to the view DAO through GetAllDAO.
 * GetByPrescription bypasses the view and asks the entity DAO for a single violation matching a
 * prescription, an optional person and a person type.
 */
namespace IS.DaldeNia.BLL.AdministrativeViolation
{
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.Core.Data.Domain.AdministrativeViolation.Views;
    using IS.DaldeNia.DAL.AdministrativeViolation;
    using IS.DaldeNia.Platform.Core.Data;
    using IS.DaldeNia.Platform.DAL.Common;

    using System.Collections.Generic;
    using IS.DaldeNia.Platform.BLL;

    public class AdministrativeViolationBaseBLL : BaseBLL<AdministrativeViolationView>
    {
        public AdministrativeViolationBaseBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {
        }

        public AdministrativeViolation GetByPrescription(long prescriptionId, long? personId, long typePersonId)
        {
            // Returns the entity type, not the view type this class is parameterised with, so
            // callers get the full violation object.
            return GetDAOFactory().GetDAO<AdministrativeViolationDAO>()
                .GetByPrescription(prescriptionId, personId, typePersonId);
        }

        protected override IAbstractGetAllDAO GetAllDAO()
        {
            return GetDAOFactory().GetDAO<AdministrativeViolationViewDAO, IAbstractGetAllDAO>();
        }
    }
}
