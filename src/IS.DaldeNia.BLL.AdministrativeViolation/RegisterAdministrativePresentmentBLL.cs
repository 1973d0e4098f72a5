/*
 * Read-only register of presentment views, listed through PresentmentViewNewDAO with a default
 * sort of ViolationDate descending, so the most recent violations come first.
 */
using System.Collections.Generic;
using IS.DaldeNia.BLL.AdministrativeViolation;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.AdministrativeViolation
{
    public class RegisterAdministrativePresentmentBLL : BaseBLL<PresentmentView, RegisterQueryParam>
    {
        public RegisterAdministrativePresentmentBLL(List<UserRights> userRights,
            Platform.DAL.Common.UnitOfWorkBase uow) : base(userRights, uow)
        {
        }

        protected override Platform.DAL.Common.IAbstractGetAllDAO GetAllDAO()
        {
            return GetDAOFactory().GetDAO<PresentmentViewNewDAO, Platform.DAL.Common.IAbstractGetAllDAO>();
        }

        protected override SortingValue DefaultSortGetAll()
        {
            // The column is named by a string, so renaming the view property will not be caught at
            // compile time.
            return new SortingValue("ViolationDate", OrderType.Descending);
        }
    }
}
