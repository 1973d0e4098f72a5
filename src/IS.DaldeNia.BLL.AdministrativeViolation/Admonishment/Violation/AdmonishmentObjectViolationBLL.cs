/*
 * Business logic for the violation rows of an administrative admonishment.
 * AdmonishmentObjectViolationValidateRightItem checks rights against the parent admonishment, and
 * AdmonishmentObjectViolationItemStrategyFactory supplies new items. Both validation and
 * preparation are handed to a strategy that ViolationValidPrepareStrategyFactory picks for each
 * item. AdministrativeAdmonishmentBLL uses this class to delete, update and add rows while
 * preparing the parent.
 */
using IS.DaldeNia.BLL.AdministrativeViolation.CheckRightItem;
using IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.AdministrativeViolation;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.Platform.BLL.Common;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.BLL.Validate;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using System.Collections.Generic;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Admonishment.Violation
{
    /// <summary>
    /// Базовый класс для Представления АдмПредупреждений -> Нарушения
    /// </summary>	 
    public class AdmonishmentObjectViolationBLL : AbstractCRUDBLL<AdmonishmentObjectViolation, AdmonishmentObjectViolation_QueryParam>
    {
        /// <summary>
        /// Strategy factory built once in the constructor from the unit of work and shared by
        /// IsValidate and GetNewItemWithMapping.
        /// </summary>
        protected virtual IViolationValidPrepareStrategyFactory _stratFac { get; }

        /// <summary>
        /// Создание объекта класса <see cref="AdmonishmentObjectViolationBLL"/>.
        /// </summary>	
        public AdmonishmentObjectViolationBLL(List<UserRights> userRights, UnitOfWorkBase uow) : base(userRights, uow, new AdmonishmentObjectViolationValidateRightItem())
        {
            _stratFac = new ViolationValidPrepareStrategyFactory(uow);
        }
        public override IAbstractDAO<AdmonishmentObjectViolation> GetCRUDDAO()
        {
            return GetDAOFactory().GetDAO<AdmonishmentObjectViolationDAO, IAbstractDAO<AdmonishmentObjectViolation>>();
        }
        protected override IAbstractGetAllDAO GetAllDAO()
        {
            return GetDAOFactory().GetDAO<AdmonishmentObjectViolationViewWebDAO, IAbstractGetAllDAO>();
        }

        public override ValidateResult IsValidate(AdmonishmentObjectViolation item, BaseParamValidate paramValidate)
        {
            ValidateResult result = base.IsValidate(item, paramValidate);
            // The strategy adds its errors to the same result after the base checks, so callers
            // get both sets in one ValidateResult.
            _stratFac.GetStrategy(item).Validate(item, result);
            return result;
        }

        protected override IGetItemForCreateStrategyFactory<AdmonishmentObjectViolation> GetCreateItemStrategyFactory(ICreateParam param)
        {
            return new AdmonishmentObjectViolationItemStrategyFactory(uow, param, CurrentUserInspector, CurrentUserInspectorate);
        }

        protected override PrepareItemResult<AdmonishmentObjectViolation> GetNewItemWithMapping(AdmonishmentObjectViolation jsonItem, ExecuteType executeType, QueryParamDeserialize queryParamDeserialize)
        {
            var result = base.GetNewItemWithMapping(jsonItem, executeType, queryParamDeserialize);
            // A failed base preparation is returned untouched, without copying fields or running
            // the strategy.
            if (!result.IsSuccessPrepare)
            {
                return result;
            }
            // Parent, Violations and ViolationType are copied from the request before the strategy
            // is picked from result.Item, so both the choice of strategy and its Prepare see the
            // incoming values.
            result.Item.AdministrativeAdmonishment = jsonItem.AdministrativeAdmonishment;
            result.Item.Violations = jsonItem.Violations;
            result.Item.ViolationType = jsonItem.ViolationType;
            _stratFac.GetStrategy(result.Item).Prepare(result);
            return result;

        }
    }
}
