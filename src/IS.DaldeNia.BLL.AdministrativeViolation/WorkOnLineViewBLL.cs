/*
 * Read-only register of online-work views, typed by RegisterQueryParam and listed through
 * WorkOnLineViewRegisterDAO with a default sort of Number descending, so the highest numbers come
 * first.
 */
using System.Collections.Generic;
using IS.DaldeNia.Core.Data.Domain.WorkOnLine.Views;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;

namespace IS.DaldeNia.BLL.AdministrativeViolation
{

    public class WorkOnLineViewBLL : BaseBLL<WorkOnLineView, RegisterQueryParam>
    {
        public WorkOnLineViewBLL(List<UserRights> userRights, Platform.DAL.Common.UnitOfWorkBase uow) : base(userRights, uow)
        {
        }

        protected override SortingValue DefaultSortGetAll()
        {
            // Descending here, unlike the ascending default in the prescription register.
            return new SortingValue("Number", OrderType.Descending);
        }

        protected override Platform.DAL.Common.IAbstractGetAllDAO GetAllDAO()
        {
            return GetDAOFactory().GetDAO<WorkOnLineViewRegisterDAO, Platform.DAL.Common.IAbstractGetAllDAO>();
        }
    }
}
