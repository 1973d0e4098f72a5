/*
 * Register view of administrative admonishments. Writes go through the same admonishment DAO that
 * AdministrativeAdmonishmentBLL uses, while lists come from a separate register view DAO, are
 * typed by RegisterQueryParam and sort by ascending violation date. No create strategy or item
 * mapping is overridden here, so both come from the base class.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System.Collections.Generic;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Admonishment
{
    public class RegisterAdministrativeAdmonishmentBLL : AbstractOperationCRUDBLL<AdministrativeAdmonishment, RegisterQueryParam>
    {
        public RegisterAdministrativeAdmonishmentBLL(List<UserRights> userRights, UnitOfWorkBase uow) : base(userRights, uow)
        {
        }

        public override IAbstractDAO<AdministrativeAdmonishment> GetCRUDDAO()
        {
            return GetDAOFactory().GetDAO<AdminstrativeAdmonishmentDAO, IAbstractDAO<AdministrativeAdmonishment>>();
        }

        protected override IAbstractGetAllDAO GetAllDAO()
        {
            return GetDAOFactory().GetDAO<RegisterAdministrativeAdmonishmentViewWebDAO, IAbstractGetAllDAO>();
        }

        protected override SortingValue DefaultSortGetAll()
        {
            return new SortingValue(nameof(AdministrativeAdmonishment.ViolationDate), OrderType.Ascending);
        }
    }
}
