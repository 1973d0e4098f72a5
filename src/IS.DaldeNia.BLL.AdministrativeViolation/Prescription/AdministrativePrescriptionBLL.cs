/*
 * Business logic for administrative prescriptions: single items go through a prescription DAO,
 * while lists come from a separate view DAO sorted by violation date. The constructor customises
 * the create, validate and map steps with helpers. Adding replaces the default get-item strategy,
 * and validation runs the base checks and then a strategy chosen for each item. Mapping runs the
 * base mapping, then the preparer, then the violations-list updater, which reads from the
 * request's deserialized parameters.
 */
using System.Collections.Generic;
using IS.DaldeNia.BLL.AdministrativeViolation.CreateParam;
using IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory;
using IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory.Prescription;
using IS.DaldeNia.BLL.AdministrativeViolation.Prescription.Validation;
using IS.DaldeNia.BLL.AdministrativeViolation.Prescription.Validation.Interfaces;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.AdministrativeViolation;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.GetItemStrategy.Interface;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.BLL.Common;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription
{
    public class AdministrativePrescriptionBLL : AbstractOperationCRUDBLL<AdministrativePrescription,
        PrescriptionQueryParam>
    {
        /// <summary>
        /// Helpers built once in the constructor and shared by every call on this instance.
        /// </summary>
        private readonly IPrescriptionValidationStrategyFactory _validationStratFac;
        private readonly IPrescriptionPreparer _preparer;
        private readonly IViolationsListUpdater _violationsUpdater;

        public AdministrativePrescriptionBLL(
            List<UserRights> userRights,
            UnitOfWorkBase uow) : base(userRights, uow)
        {
            var personDao = GetDAOFactory().GetDAO<PersonViewDAO>();
            var typePersonDao = GetDAOFactory().GetDAO<TypePersonDAO>();
            var adminViolDao = GetDAOFactory().GetDAO<AdministrativeViolationDAO>();

            // Replaces the strategy registered for ExecuteType.ToAdd with a prescription-specific
            // one built on the CRUD DAO, the unit of work and the person-type DAO.
            var getItemStrategy = new AddAdministrativePrescriptionGetItemStrategy(GetCRUDDAO(), uow, typePersonDao);
            GetItemStrategyFactory().ReplaceStrategy(ExecuteType.ToAdd, getItemStrategy);

            _validationStratFac = new PrescriptionValidationStrategyFactory(personDao);
            _preparer = new PrescriptionPreparer(adminViolDao, personDao);
            _violationsUpdater = new ViolationsListUpdater(userRights, uow);
        }

        public override IAbstractDAO<AdministrativePrescription> GetCRUDDAO()
        {
            return GetDAOFactory().GetDAO<AdministrativePrescriptionDAO, IAbstractDAO<AdministrativePrescription>>();
        }

        /// <summary>
        /// Lists come from a view DAO, not the CRUD DAO returned by GetCRUDDAO.
        /// </summary>
        protected override IAbstractGetAllDAO GetAllDAO()
        {
            return GetDAOFactory()
                .GetDAO<AdministrativePrescriptionViewWebDAONew, IAbstractGetAllDAO>();
        }

        protected override SortingValue DefaultSortGetAll()
        {
            return new SortingValue(nameof(AdministrativePrescription.ViolationDate), OrderType.Ascending);
        }

        public override ValidateResult IsValidate(AdministrativePrescription item,
            BaseParamValidate baseParamValidate)
        {
            // Base checks run first; the strategy chosen for this item then adds its errors to the
            // same result x.
            return base.IsValidate(item, baseParamValidate)
                .Validate(x =>
                {
                    var validationStrategy = _validationStratFac.GetStrategy(item);
                    validationStrategy.Validate(item, x, baseParamValidate);
                });
        }

        protected override IGetItemForCreateStrategyFactory<AdministrativePrescription> GetCreateItemStrategyFactory(
            ICreateParam param)
        {
            // Hands the unit of work, the create parameter and the current user's inspector and
            // inspectorate to the prescription item-strategy factory.
            return new AdministrativePrescriptionItemStrategyFactory(
                uow, param, CurrentUserInspector, CurrentUserInspectorate);
        }

        protected override PrepareItemResult<AdministrativePrescription> GetNewItemWithMapping(
            AdministrativePrescription jsonItem, ExecuteType executeType, QueryParamDeserialize queryParamDeserialize)
        {
            // Each Prepare receives the result of the step before it: the preparer works on the
            // base-mapped item, and the violations updater then applies changes taken from
            // queryParamDeserialize.
            return base.GetNewItemWithMapping(jsonItem, executeType, queryParamDeserialize)
                .Prepare(x => _preparer.Prepare(x, jsonItem, executeType))
                .Prepare(x => _violationsUpdater.UpdateViolations(x, queryParamDeserialize));
        }
    }
}
