/*
 * CRUD logic for established templates, with edit rights restricted by
 * OnlyMainInspectorateValidateRightItem. When an incoming item is mapped, its article reference is
 * replaced by the article loaded by Id through ArticleViolationsDAO. As a result, only the Id sent
 * by the client matters for that link.
 */
namespace IS.DaldeNia.BLL.AdministrativeViolation
{
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.DAL.AdministrativeViolation;
    using IS.DaldeNia.Platform.BLL;
    using IS.DaldeNia.Platform.BLL.Common;
    using IS.DaldeNia.Platform.BLL.Infrastructure;
    using IS.DaldeNia.Platform.BLL.Param;
    using IS.DaldeNia.Platform.BLL.Validate;
    using IS.DaldeNia.Platform.Core.Data;
    using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
    using IS.DaldeNia.Platform.DAL.Common;
    using System;
    using System.Collections.Generic;

    public class EstablishedTemplateBLL: AbstractCRUDBLL<EstablishedTemplate>
    {
        public EstablishedTemplateBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow, new OnlyMainInspectorateValidateRightItem())
        {

        }

        protected override IAbstractGetAllDAO GetAllDAO()
        {
            return GetDAOFactory().GetDAO<EstablishedTemplateDAO, IAbstractGetAllDAO>();
        }

        public override IAbstractDAO<EstablishedTemplate> GetCRUDDAO()
        {
            return GetDAOFactory().GetDAO<EstablishedTemplateDAO, IAbstractDAO<EstablishedTemplate>>();
        }

        protected override PrepareItemResult<EstablishedTemplate> GetNewItemWithMapping(EstablishedTemplate jsonItem, Platform.Core.Data.Enum.ExecuteType executeType, QueryParamDeserialize queryParamDeserialize)
        {
            // Base mapping runs first; the article is resolved only afterwards, on its result.
            PrepareItemResult<EstablishedTemplate> prepareResult = base.GetNewItemWithMapping(jsonItem, executeType, queryParamDeserialize);

            // Skipped when mapping failed or no article was sent. In either case the item keeps
            // whatever the base mapping produced.
            if (prepareResult.IsSuccessPrepare && jsonItem.ArticleViolations != null)
            {
                // The client's article object is used only for its Id, and the stored article
                // replaces it on the prepared item.
                prepareResult.Item.ArticleViolations = GetDAOFactory().GetDAO<ArticleViolationsDAO, IAbstractGetIdDAO<ArticleViolations>>().GetById(jsonItem.ArticleViolations.Id);
            }

            return prepareResult;
        }

    }
}
