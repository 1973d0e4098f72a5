/*
 * CRUD business logic for raid event types, with rights checked by
 * OnlyMainInspectorateValidateRightItem and lists sorted by Name ascending by default.
 */
using System.Collections.Generic;
using IS.DaldeNia.BLL.AdministrativeViolation;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.DAL.Operation;
using IS.DaldeNia.Platform.BLL.Validate;

namespace IS.DaldeNia.BLL.AdministrativeViolation
{
    public class WorkOnLineRaidEventTypeBLL : AbstractCRUDBLL<WorkOnLineRaidEventType>
    {
        public WorkOnLineRaidEventTypeBLL(List<UserRights> userRights,
            UnitOfWorkBase uow) : base(userRights, uow, new OnlyMainInspectorateValidateRightItem())
        {
        }

        protected override IAbstractGetAllDAO GetAllDAO()
        {
            // List queries and single-item CRUD both use the WorkOnLineRaidEventTypeDAO type, each
            // requested under a different interface.
            return GetDAOFactory().GetDAO<WorkOnLineRaidEventTypeDAO, IAbstractGetAllDAO>();
        }

        public override IAbstractDAO<WorkOnLineRaidEventType> GetCRUDDAO()
        {
            return GetDAOFactory().GetDAO<WorkOnLineRaidEventTypeDAO, IAbstractDAO<WorkOnLineRaidEventType>>();
        }

        protected override SortingValue DefaultSortGetAll()
        {
            // The column is named by a string, so a property rename is not checked by the
            // compiler.
            return new SortingValue("Name", OrderType.Ascending);
        }
    }
}
