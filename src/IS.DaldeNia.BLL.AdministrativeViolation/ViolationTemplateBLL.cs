/*
 * CRUD business logic for violation templates, with rights checked by
 * OnlyMainInspectorateValidateRightItem. When a submitted template is mapped, its
 * ArticleViolations reference is replaced by the entity loaded by id, so only the Id from the
 * request is used.
 */
using System.Collections.Generic;
using IS.DaldeNia.BLL.AdministrativeViolation;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.BLL.Validate;

namespace IS.DaldeNia.BLL.AdministrativeViolation
{
    public class ViolationTemplateBLL : AbstractCRUDBLL<ViolationTemplate>
    {
        public ViolationTemplateBLL(List<UserRights> userRights,
            UnitOfWorkBase uow) : base(userRights, uow, new OnlyMainInspectorateValidateRightItem())
        {
        }

        protected override IAbstractGetAllDAO GetAllDAO()
        {
            return GetDAOFactory().GetDAO<ViolationTemplateDAO, IAbstractGetAllDAO>();
        }

        public override IAbstractDAO<ViolationTemplate> GetCRUDDAO()
        {
            return GetDAOFactory().GetDAO<ViolationTemplateDAO, IAbstractDAO<ViolationTemplate>>();
        }

        protected override PrepareItemResult<ViolationTemplate> GetNewItemWithMapping(ViolationTemplate jsonItem, ExecuteType executeType, QueryParamDeserialize queryParamDeserialize)
        {
            var result = base.GetNewItemWithMapping(jsonItem, executeType, queryParamDeserialize);

            // Runs only when the base mapping succeeded and the request carried an
            // ArticleViolations object; otherwise the result is returned as mapped.
            if (result.IsSuccessPrepare
                && jsonItem.ArticleViolations is not null)
            {
                // Any other fields sent on the nested object are discarded in favour of the stored
                // record with that Id.
                result.Item.ArticleViolations = GetDAOFactory().GetDAO<ArticleViolationsDAO, IAbstractGetIdDAO<ArticleViolations>>().GetById(jsonItem.ArticleViolations.Id);
            }

            return result;
        }
    }
}
