/*
 * CRUD logic for consider records whose list queries are scoped by inspectorate. Users outside the
 * main inspectorate see only their own inspectorate's rows, and main-inspectorate users get the
 * filter cleared. Lists sort by Name ascending. One DAO class serves list and single-item work.
 */
namespace IS.DaldeNia.BLL.AdministrativeViolation
{
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.DAL.AdministrativeViolation;
    using IS.DaldeNia.Platform.BLL;
    using IS.DaldeNia.Platform.BLL.Infrastructure;
    using IS.DaldeNia.Platform.Core.Data;
    using IS.DaldeNia.Platform.Core.Data.Domain.Common;
    using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
    using IS.DaldeNia.Platform.DAL.Common;
    using System.Collections.Generic;

    public class ConsiderBLL: AbstractCRUDBLL<Consider>
    {
        public ConsiderBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {
        }

        protected override IAbstractGetAllDAO GetAllDAO()
        {
            return GetDAOFactory().GetDAO<ConsiderDAO, IAbstractGetAllDAO>();
        }

        public override IAbstractDAO<Consider> GetCRUDDAO()
        {
            return GetDAOFactory().GetDAO<ConsiderDAO, IAbstractDAO<Consider>>();
        }

        protected override BaseQueryParam SetDefaultValuesBaseQueryParamForGetAll(BaseQueryParam param)
        {
            // Both branches overwrite any inspectorate_Id the caller supplied, so the scope is
            // fixed by the user's inspectorate code. The base defaults are applied afterwards.
            if (CurrentUserInspectorate.Code != (int)Platform.Core.Data.Domain.Common.InspectorateCode.MAIN_INSPECTORATE)
            {
                param.inspectorate_Id = CurrentUserInspectorate.Id;
            }
            else
            {
                param.inspectorate_Id = null;
            }
            return base.SetDefaultValuesBaseQueryParamForGetAll(param);
        }

        protected override SortingValue DefaultSortGetAll()
        {
            // Default listing order is Name ascending.
            return new SortingValue("Name", OrderType.Ascending);
        }
    }
}
