/*
 * CRUD business logic for protocol supplement templates, with rights checked by the
 * OnlyMainInspectorateValidateRightItem passed to the base. Single-item CRUD and list queries both
 * use the ProtocolSupplementTemplateDAO type, and lists default to ascending order by Name.
 */
using System.Collections.Generic;
using IS.DaldeNia.BLL.AdministrativeViolation;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.BLL.Validate;

namespace IS.DaldeNia.BLL.AdministrativeViolation
{
    public class ProtocolSupplementTemplateBLL : AbstractCRUDBLL<ProtocolSupplementTemplate>
    {
        public ProtocolSupplementTemplateBLL(List<UserRights> userRights,
            UnitOfWorkBase uow) : base(userRights, uow, new OnlyMainInspectorateValidateRightItem())
        {
        }

        public override IAbstractDAO<ProtocolSupplementTemplate> GetCRUDDAO()
        {
            // Both DAO getters request the same DAO type, each under a different interface.
            return GetDAOFactory().GetDAO<DAL.AdministrativeViolation.ProtocolSupplementTemplateDAO,
                    IAbstractDAO<ProtocolSupplementTemplate>>();
        }

        protected override IAbstractGetAllDAO GetAllDAO()
        {
            return GetDAOFactory().GetDAO<DAL.AdministrativeViolation.ProtocolSupplementTemplateDAO,
                IAbstractGetAllDAO>();
        }

        protected override SortingValue DefaultSortGetAll()
        {
            return new SortingValue(nameof(ProtocolSupplementTemplate.Name), OrderType.Ascending);
        }
    }
}
