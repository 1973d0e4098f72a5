/*
 * Business logic for the violation entity. The CRUD DAO comes from the factory, and validation
 * adds the nested decision's own rules on top of the base ones. Report data comes from a separate
 * view DAO, which is created lazily on the same unit of work or injected through the setter.
 * Decision rules are checked by a new AdministrationViolationDecisionBLL that shares this
 * instance's user rights and unit of work.
 */
namespace IS.DaldeNia.BLL.AdministrativeViolation
{
    using IS.DaldeNia.BLL.AdministrativeViolation.Interface;
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.Core.Data.Domain.AdministrativeViolation.Views;
    using IS.DaldeNia.DAL.AdministrativeViolation;
    using IS.DaldeNia.Platform.BLL;
    using IS.DaldeNia.Platform.BLL.Common;
    using IS.DaldeNia.Platform.BLL.Param;
    using IS.DaldeNia.Platform.Core.Data;
    using IS.DaldeNia.Platform.DAL.Common;
    using System;
    using System.Collections.Generic;

    public class AdministrativeViolationBLL : AbstractCRUDBLL<AdministrativeViolation>, IAdministrativeViolationBLL<AdministrativeViolation>
    {
        protected IAdministrativeViolationViewDAO _administrativeViolationViewDAO;

        public AdministrativeViolationBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {
        }

        /// <summary>
        /// Конкретный DAO объект
        /// </summary>
        /// <returns></returns>
        public override IAbstractDAO<AdministrativeViolation> GetCRUDDAO()
        {
            return GetDAOFactory().GetDAO<AdministrativeViolationDAO, IAbstractDAO<AdministrativeViolation>>();
        }

        public override ValidateResult IsValidate(AdministrativeViolation item, BaseParamValidate baseParamValidate)
        {
            // Base validation runs first. A null item returns its result without touching the
            // decision.
            ValidateResult result = base.IsValidate(item, baseParamValidate);

            if (item == null)
            {
                return result;
            }

            // Decision errors go into the same result. When no decision is attached,
            // ValidateDecision yields null, so Merge receives null in that case.
            result.Merge(ValidateDecision(item.AdministrationViolationDecision, baseParamValidate));
            return result;
        }

        private ValidateResult ValidateDecision(AdministrationViolationDecision decision, BaseParamValidate baseParamValidate)
        {
            if (decision == null)
            {
                return null;
            }

            // A new decision BLL is built per call on the same rights and unit of work, so
            // decision checks see the same session state as the violation.
            var bll = new AdministrationViolationDecisionBLL(_userRights, this.uow);
            return bll.IsValidate(decision, baseParamValidate);
        }

        public IAdministrativeViolationViewDAO AdministrativeViolationViewDAO
        {
            get
            {
                if (_administrativeViolationViewDAO == null)
                {
                    // Created directly on uow rather than through the DAO factory. A value
                    // assigned through the setter replaces it, and later reads return that value.
                    _administrativeViolationViewDAO = new AdministrativeViolationViewDAO(uow);
                }
                return _administrativeViolationViewDAO;
            }
            set { _administrativeViolationViewDAO = value; }
        }

        public List<PenaltyReportView> GetHalfSumAdmViolationForReport(long? inspectorate_Id, DateTime beginDate, DateTime endDate)
        {
            // Delegates straight to the view DAO. A null inspectorate_Id is passed through
            // unchanged, and the DAO decides its meaning.
            return AdministrativeViolationViewDAO.GetHalfSumAdmViolation(inspectorate_Id, beginDate, endDate);
        }
    }
}
