/*
 * Provides create, read, update and delete for single object violations of a prescription on top
 * of the shared CRUD base. Validation and preparation each run the base behaviour first. They then
 * pass the item to a strategy chosen by the factory for that item, and the strategy adds to the
 * same result.
 */
using IS.DaldeNia.BLL.AdministrativeViolation.CheckRightItem;
using IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.AdministrativeViolation;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Common;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using System.Collections.Generic;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription.Violation
{
    public class PrescriptionObjectViolationBLL : AbstractCRUDBLL<Core.Data.PrescriptionObjectViolation,Core.Data.Infrastructure.ParamQuery.AdministrativeViolation.PrescriptionObjectViolationQueryParam>
    {
        /// <summary>
        /// Virtual so a derived class can supply its own factory; set once in the constructor from
        /// the unit of work.
        /// </summary>
        protected virtual IViolationValidPrepareStrategyFactory _stratFac { get; }
        
        /// <summary>
        /// The rights checker handed to the base is always the object-violation one, whatever
        /// rights the caller passes.
        /// </summary>
        public PrescriptionObjectViolationBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow, new PrescriptionObjectViolationValidateRightItem())
        {
            _stratFac = new ViolationValidPrepareStrategyFactory(uow);
        }

        public override IAbstractDAO<Core.Data.PrescriptionObjectViolation> GetCRUDDAO() =>
            GetDAOFactory().GetDAO<PrescriptionObjectViolationDAO, IAbstractDAO<Core.Data.PrescriptionObjectViolation>>();

        protected override IAbstractGetAllDAO GetAllDAO() =>
            GetDAOFactory().GetDAO<PrescriptionObjectViolationViewWebDAO, IAbstractGetAllDAO>();

        /// <summary>
        /// The strategy adds its errors to the result the base produced, so callers get both sets
        /// of errors in one object.
        /// </summary>
        public override ValidateResult IsValidate(Core.Data.PrescriptionObjectViolation item,
            BaseParamValidate paramValidate)
        {
            var result = base.IsValidate(item, paramValidate);
            _stratFac
                .GetStrategy(item)
                .Validate(item, result);
            return result;
        }

        protected override IGetItemForCreateStrategyFactory<Core.Data.PrescriptionObjectViolation> GetCreateItemStrategyFactory(ICreateParam param)
        {
            return new PrescriptionObjectViolationItemStrategyFactory(uow, param, CurrentUserInspector, CurrentUserInspectorate);
        }

        /// <summary>
        /// Returns early when the base mapping fails. Otherwise it copies the violation type and
        /// parent prescription from the client copy before the strategy prepares the item, so the
        /// strategy sees those values.
        /// </summary>
        protected override PrepareItemResult<Core.Data.PrescriptionObjectViolation> GetNewItemWithMapping(
            Core.Data.PrescriptionObjectViolation jsonItem,
            ExecuteType executeType,
            QueryParamDeserialize queryParamDeserialize
        )
        {
            var result = base.GetNewItemWithMapping(jsonItem, executeType, queryParamDeserialize);
            if(!result.IsSuccessPrepare){return result;}

            result.Item.ViolationType = jsonItem.ViolationType;
            result.Item.AdministrativePrescription = jsonItem.AdministrativePrescription;
            _stratFac
                .GetStrategy(result.Item)
                .Prepare(result);
            return result;
        }
    }
}
