/*
 * Create, read, update and delete logic for admonishment statement templates. One DAO serves both
 * lists and single items, and an OnlyMainInspectorateValidateRightItem rights check is passed to
 * the base class. Lists sort by Title ascending.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Common;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.BLL.Validate;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System.Collections.Generic;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Admonishment
{
    public class AdmonishmentStatementBLL : AbstractCRUDBLL<AdministrativeAdmonishmentStatementTemplate>
    {
        public AdmonishmentStatementBLL(List<UserRights> userRights, UnitOfWorkBase uow) : base(userRights, uow,
                new OnlyMainInspectorateValidateRightItem())
        {
        }

        protected override IAbstractGetAllDAO GetAllDAO()
        {
            return GetDAOFactory().GetDAO<AdministrativeAdmonishmentStatementTemplateDAO, IAbstractGetAllDAO>();
        }

        public override IAbstractDAO<AdministrativeAdmonishmentStatementTemplate> GetCRUDDAO()
        {
            return GetDAOFactory().GetDAO<AdministrativeAdmonishmentStatementTemplateDAO, IAbstractDAO<AdministrativeAdmonishmentStatementTemplate>>();
        }

        protected override SortingValue DefaultSortGetAll()
        {
            return new SortingValue("Title", OrderType.Ascending);
        }

        public override ValidateResult IsValidate(AdministrativeAdmonishmentStatementTemplate item, BaseParamValidate baseParamValidate)
        {
            var result = base.IsValidate(item, baseParamValidate);

            // On top of the base checks, a template whose Statement is null, empty or only
            // whitespace fails with a DataIsNull error under the Формулировка field label.
            if (string.IsNullOrWhiteSpace(item.Statement))
            {
                result.AddError("Формулировка", MessageType.DataIsNull);
            }

            return result;
        }
    }
}
