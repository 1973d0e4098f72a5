/*
 * Business logic for violation decisions. It fetches decisions by operation through a lazily
 * created DAO and adds two date-order rules on top of the base validation. It also runs a separate
 * pre-send check on the first decision of an operation. IsValidate appends errors to the base
 * result and keeps checking, so one item can collect both date errors. IsValidateForGISGPM stops
 * at the first failed rule and returns. Both methods report problems through ValidateResult
 * instead of throwing.
 */
namespace IS.DaldeNia.BLL.AdministrativeViolation
{
    using IS.DaldeNia.BLL.AdministrativeViolation.Interface;
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.DAL.AdministrativeViolation;
    using IS.DaldeNia.DAL.AdministrativeViolation.Interface;
    using IS.DaldeNia.Platform.BLL;
    using IS.DaldeNia.Platform.BLL.Common;
    using IS.DaldeNia.Platform.BLL.Param;
    using IS.DaldeNia.Platform.Core.Data;
    using IS.DaldeNia.Platform.Core.Data.Enum;
    using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
    using IS.DaldeNia.Platform.DAL.Common;
    using IS.DaldeNia.Platform.Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    public class AdministrationViolationDecisionBLL: AbstractCRUDBLL<AdministrationViolationDecision>, IAdministrationViolationDecisionBLL<AdministrationViolationDecision>
    {
        /// <summary>
        /// Backing field for the property below, filled on first read. Because it is protected, a
        /// subclass may set it beforehand, and the factory is then never asked.
        /// </summary>
        protected IAbstractDAO<AdministrationViolationDecision> administrationViolationDecisionDAO;

        protected IAbstractDAO<AdministrationViolationDecision> AdministrationViolationDecisionDAO
        {
            get
            {
                // The DAO is created once per BLL instance and reused by later calls.
                if (administrationViolationDecisionDAO == null)
                {
                    administrationViolationDecisionDAO = GetCRUDDAO();
                }
                return administrationViolationDecisionDAO;
            }
        }

        public AdministrationViolationDecisionBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {
        }

        /// <summary>
        /// Конкретный DAO объект
        /// </summary>
        /// <returns></returns>
        public override IAbstractDAO<AdministrationViolationDecision> GetCRUDDAO()
        {
            return GetDAOFactory().GetDAO<AdministrationViolationDecisionDAO, IAbstractDAO<AdministrationViolationDecision>>();
        }

        /// <summary>
        /// Получение по обращению
        /// </summary>
        /// <param name="operation_Id">Идентификатор обращения</param>
        /// <returns></returns>
        public List<AdministrationViolationDecision> GetByOperation(long operation_Id) 
        {
            // The cast needs the DAO returned by GetCRUDDAO to also implement
            // IAdministrationViolationDecisionDAO. If it does not, the cast throws
            // InvalidCastException.
            return ((IAdministrationViolationDecisionDAO)AdministrationViolationDecisionDAO).GetByOperation(operation_Id);
        }

        public override ValidateResult IsValidate(AdministrationViolationDecision item, BaseParamValidate baseParamValidate)
        {
            ValidateResult result = base.IsValidate(item, baseParamValidate);
            
            // Base validation runs first so its errors are kept. A null item returns those errors
            // without running the date rules, which would dereference it.
            if (item == null)
            {
                return result;
            }

            // Both dates must be present. If either is missing, the rule is skipped rather than
            // failed.
            if (item.PerfomanceDate != null && item.ResolutionCreatingDatetime != null)
            {
                // Both dates go through the same StartOfDay normalisation before the strict
                // less-than comparison, so equal normalised values pass and only an earlier one is
                // an error.
                if (DateHelper.StartOfDay(item.PerfomanceDate) < DateHelper.StartOfDay(item.ResolutionCreatingDatetime))
                {
                    result.AddError("\"Дата исполнения\" меньше, чем \"Дата выдачи постановления\"");
                }       
            }

            // Same pattern for the deadline: it is checked against the entry-into-force date only
            // when both are set.
            if (item.MaxPerfomanceDate != null && item.ActivateDate != null)
            {
                if (DateHelper.StartOfDay(item.MaxPerfomanceDate) < DateHelper.StartOfDay(item.ActivateDate))
                {
                    result.AddError("Дата \"Исполнить до\" меньше, чем \"Дата вступления в силу\"");
                }
            }
            
            return result;
        }

        /// <summary>
        /// Обращение прошло валидацию для отправки в ГИС ГПМ
        /// </summary>
        public ValidateResult IsValidateForGISGPM(long operation_Id)
        {
            // The result starts valid. Each failed rule below adds an error and returns at once,
            // so at most one problem is reported.
            ValidateResult resultValidation = new ValidateResult { IsValidate = true };

            try
            {
                // Only the first decision returned for the operation is checked, and any others
                // are ignored. An empty list gives null and the missing-decision error.
                var decision = GetByOperation(operation_Id).FirstOrDefault();
                if (decision == null)
                {
                    resultValidation.AddError("Отсутствует постановление по адм. правонарушению.");
                    return resultValidation;
                }

                // The number is checked through its string form, so any value whose ToString is
                // empty or blank counts as missing.
                if (string.IsNullOrWhiteSpace(decision.ResolutionSerie) ||
                    string.IsNullOrWhiteSpace(decision.ResolutionNumber.ToString()))
                {
                    resultValidation.AddError("Отсутствует бланк постановления в адм. правонарушении.");
                    return resultValidation;
                }

                // \D+ matches any run of non-digit characters, so the series must be digits only.
                // "1234" passes; "12-34", "12 34" or "АБ12" all add the error.
                var regex = new Regex(@"\D+");
                if (regex.Matches(decision.ResolutionSerie).Count > 0)
                {
                    resultValidation.AddError("Серия бланка постановления не может содержать буквы.");
                    return resultValidation;
                }

                return resultValidation;
            }
            catch (Exception ex)
            {
                resultValidation.AddError(ExceptionHelper.GetFullMessage(ex));
                return resultValidation;
            }
        }
        /// <summary>
        /// Public entry point that forwards to the base class's rights check with the same
        /// arguments.
        /// </summary>
        public bool CheckRight(AdministrationViolationDecision item, ExecuteType executeType)
        {
            return base.CheckRight(item, executeType);
        }
    }
}
