/*
 * Read-only register of administrative prescriptions listed from a view DAO, sorted by
 * OperationDate ascending by default. Before the base applies its defaults, the sort string is
 * rewritten so that FromWorkOnline maps to the WorkOnline_Id column.
 */
using System.Collections.Generic;
using IS.DaldeNia.BLL.AdministrativeViolation;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.DAL.AdministrativeViolation;

namespace IS.DaldeNia.BLL.AdministrativeViolation
{
    public class RegisterAdministrativePrescriptionBLL : BaseBLL<AdministrativePrescriptionView, RegisterQueryParam>
    {
        public RegisterAdministrativePrescriptionBLL(List<UserRights> userRights, Platform.DAL.Common.UnitOfWorkBase uow) : base(userRights, uow)
        {
        }

        protected override Platform.DAL.Common.IAbstractGetAllDAO GetAllDAO()
        {
            return GetDAOFactory()
                .GetDAO<AdministrativePrescriptionViewNewDAO, Platform.DAL.Common.IAbstractGetAllDAO>();
        }

        protected override SortingValue DefaultSortGetAll()
        {
            return new SortingValue("OperationDate", OrderType.Ascending);
        }

        protected override BaseQueryParam SetDefaultValuesBaseQueryParamForGetAll(BaseQueryParam param)
        {
            if (param != null)
            {
                // Contains and Replace are case-sensitive, and Replace changes every occurrence: a
                // sort of FromWorkOnline becomes WorkOnline_Id, while fromworkonline passes
                // through unchanged.
                if (!string.IsNullOrWhiteSpace(param.sort)
                    && param.sort.Contains("FromWorkOnline"))
                {
                    param.sort = param.sort.Replace("FromWorkOnline", "WorkOnline_Id");
                }
            }

            // A null param skips the rewrite and goes to the base as it is.
            return base.SetDefaultValuesBaseQueryParamForGetAll(param);
        }
    }
}
