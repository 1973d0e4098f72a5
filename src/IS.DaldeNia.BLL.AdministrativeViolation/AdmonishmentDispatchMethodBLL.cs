/*
 * CRUD logic for admonishment dispatch methods. Edit rights are limited by the
 * OnlyMainInspectorateValidateRightItem passed to the base. Lists sort by Title ascending, and
 * validation requires a non-blank Method on top of the base checks. The same DAO class serves
 * single-item and list operations.
 */
namespace IS.DaldeNia.BLL.AdministrativeViolation
{
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.DAL.AdministrativeViolation;
    using IS.DaldeNia.Platform.BLL;
    using IS.DaldeNia.Platform.BLL.Common;
    using IS.DaldeNia.Platform.BLL.GetItemStrategy.Interface;
    using IS.DaldeNia.Platform.BLL.Infrastructure;
    using IS.DaldeNia.Platform.BLL.Param;
    using IS.DaldeNia.Platform.BLL.Validate;
    using IS.DaldeNia.Platform.Core.Data;
    using IS.DaldeNia.Platform.Core.Data.Domain.Common;
    using IS.DaldeNia.Platform.Core.Data.Enum;
    using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
    using IS.DaldeNia.Platform.DAL.Common;
    using System.Collections.Generic;

    public class AdmonishmentDispatchMethodBLL : AbstractCRUDBLL<AdministrativeAdmonishmentDispatchMethod>
    {
        public AdmonishmentDispatchMethodBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow, new OnlyMainInspectorateValidateRightItem())
        {
        }

        public override IAbstractDAO<AdministrativeAdmonishmentDispatchMethod> GetCRUDDAO()
        {
            return GetDAOFactory().GetDAO<AdministrativeAdmonishmentDispatchMethodDAO>();
        }

        protected override IAbstractGetAllDAO GetAllDAO()
        {
            // List queries use the same DAO class as CRUD, unlike the view-based listings
            // elsewhere.
            return GetDAO<AdministrativeAdmonishmentDispatchMethodDAO>();
        }

        public override ValidateResult IsValidate(AdministrativeAdmonishmentDispatchMethod item, BaseParamValidate baseParamValidate)
        {
            var isValidate = base.IsValidate(item, baseParamValidate);
            // A Method made only of whitespace counts as empty and adds the error alongside any
            // base errors.
            if (string.IsNullOrWhiteSpace(item.Method))
            {
                isValidate.AddError("Не заполнено поле Метод");
            }
            return isValidate;
        }

        protected override SortingValue DefaultSortGetAll()
        {
            // Default listing order is Title ascending.
            return new SortingValue("Title", OrderType.Ascending);
        }
    }
}
