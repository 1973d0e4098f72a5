/*
 * CRUD logic for violation articles with custom add and save behaviour. The constructor swaps the
 * ToAdd and ToSave item strategies for article-specific ones. Creation uses an article factory
 * that receives the current inspector and inspectorate, and lists come from a view DAO sorted by
 * number. Validation checks the taxi and attraction flags of customer articles. Deletion is
 * refused for an article not marked as a customer article when its preparation succeeded. Rights
 * are restricted through OnlyMainInspectorateValidateRightItem.
 */
namespace IS.DaldeNia.BLL.AdministrativeViolation
{
    using IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory;
    using IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory.ArticleViolation;
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.AdministrativeViolation;
    using IS.DaldeNia.DAL.AdministrativeViolation;
    using IS.DaldeNia.Platform.BLL;
    using IS.DaldeNia.Platform.BLL.Common;
    using IS.DaldeNia.Platform.BLL.CreateItemStrategy;
    using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
    using IS.DaldeNia.Platform.BLL.GetItemStrategy.Interface;
    using IS.DaldeNia.Platform.BLL.Infrastructure;
    using IS.DaldeNia.Platform.BLL.Param;
    using IS.DaldeNia.Platform.BLL.Validate;
    using IS.DaldeNia.Platform.Core.Data;
    using IS.DaldeNia.Platform.DAL.Common;
    using System;
    using System.Collections.Generic;

    public class ArticleViolationsBLL : AbstractCRUDBLL<ArticleViolations, ArticleViolationBaseQueryParam>
    {
        public ArticleViolationsBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow, new OnlyMainInspectorateValidateRightItem())
        {
            // The strategies are replaced in the constructor, so every add and save on this
            // instance uses the article strategies. Each strategy gets its own DAO from GetCRUDDAO
            // together with the unit of work.
            GetItemStrategyFactory().ReplaceStrategy(Platform.Core.Data.Enum.ExecuteType.ToAdd,
                new AddArticleViolationGetItemStrategy(GetCRUDDAO(), uow));
            GetItemStrategyFactory().ReplaceStrategy(Platform.Core.Data.Enum.ExecuteType.ToSave,
                new EditArticleViolationGetItemStrategy(GetCRUDDAO(), uow));
        }

        public override IAbstractDAO<ArticleViolations> GetCRUDDAO()
        {
            return GetDAOFactory().GetDAO<ArticleViolationsDAO, IAbstractDAO<ArticleViolations>>();
        }

        protected override IAbstractGetAllDAO GetAllDAO()
        {
            // Lists read from a separate view DAO, while CRUD goes through ArticleViolationsDAO.
            return GetDAOFactory().GetDAO<ArticleViolationsViewNewDAO, IAbstractGetAllDAO>();
        }

        protected override SortingValue DefaultSortGetAll()
        {
            // Default listing order is by the per-person-type article number, ascending.
            return new SortingValue("PersonTypeArticleViolationsNumber", OrderType.Ascending);
        }

        public override ValidateResult IsValidate(ArticleViolations item, BaseParamValidate baseParamValidate)
        {
            var result = base.IsValidate(item, baseParamValidate);
            // For a customer article exactly one of the two flags must be set. Taxi true with
            // attraction false passes; both true or both false add the error. Non-customer
            // articles skip this rule.
            if (item.IsCustomerArticle && (item.IsAttraction == item.IsTaxi))
            {
                result.AddError("Некорректно указана принадлежность статьи (Такси, Аттракцион)");
            }
            return result;
        }

        /// <summary>
        /// Called only on delete. Adds an error when the article is not flagged as a customer
        /// article.
        /// </summary>
        private void CheckIsCustomArticle(ArticleViolations item, ValidateResult validateResult)
        {
            if (!item.IsCustomerArticle)
            {
                validateResult.AddError("Не указан признак пользовательской статьи");
            }
        }

        protected override ResultSave DeleteSaveContext(PrepareItemResult<ArticleViolations> prepareItemResult,
            BaseParamValidate baseParamValidate, ResultSave resultSave)
        {
            // A fresh result that starts valid, so only the customer-article rule decides whether
            // deletion is blocked.
            var validateResult = new ValidateResult();
            validateResult.IsValidate = true;

            CheckIsCustomArticle(prepareItemResult.Item, validateResult);

            // Deletion is blocked only when preparation succeeded and the check failed. In every
            // other case, including a failed preparation, the base delete runs and fills
            // resultSave itself.
            if (prepareItemResult.IsSuccessPrepare && !validateResult.IsValidate)
            {
                resultSave.SetError(validateResult.Message);
            }
            else
            {
                base.DeleteSaveContext(prepareItemResult, baseParamValidate, resultSave);
            }

            return resultSave;
        }

        protected override IGetItemForCreateStrategyFactory<ArticleViolations> GetCreateItemStrategyFactory(ICreateParam param)
        {
            // The factory receives the unit of work, the create parameter and the current user's
            // inspector and inspectorate.
            return new ArticleViolationGetItemForCreateStrategyFactory(uow, param, CurrentUserInspector, CurrentUserInspectorate);
        }
    }
}
