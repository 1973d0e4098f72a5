/*
 * Contract for CRUD business logic on administrative violation decisions. It adds a lookup of
 * decisions by operation id. GetByOperation returns the base decision type, not T.
 */
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Common;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.BLL.Interface;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Interface
{
    public interface IAdministrationViolationDecisionBLL<T> : IAbstractCRUDBLL<T>
        where T : AdministrationViolationDecision, new()
    {
        List<AdministrationViolationDecision> GetByOperation(long operation_Id);
    }
}
