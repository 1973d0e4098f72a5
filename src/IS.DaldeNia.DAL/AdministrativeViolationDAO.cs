/*
 * Data access for protocols and their decisions, each class behind an interface over the shared
 * unit of work. GetByPrescription reaches a protocol through its prescription. The view DAO turns
 * protocols into register rows and into a half-fine report. The decision DAO reads the decision
 * hanging off a protocol. None of these queries write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.AdministrativeViolation.Views;
using IS.DaldeNia.DAL.AdministrativeViolation.Interface;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.AdministrativeViolation
{
    public interface IAdministrativeViolationDAO : IAbstractDAO<Core.Data.AdministrativeViolation>
    {
        Core.Data.AdministrativeViolation GetByPrescription(long prescriptionId, long? personId, long typePersonId);
    }

    public class AdministrativeViolationDAO : AbstractDAO<Core.Data.AdministrativeViolation>, IAdministrativeViolationDAO
    {
        public AdministrativeViolationDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Протокол, составленный по предписанию на лицо данного типа
        /// </summary>
        public Core.Data.AdministrativeViolation GetByPrescription(long prescriptionId, long? personId, long typePersonId)
        {
            // Narrows to the prescription with this Id and flattens its protocols. It returns the
            // first protocol whose Person_Id equals personId and whose TypePerson has Id
            // typePersonId, or null when none does. A protocol with no TypePerson cannot match,
            // because null never equals a long.
            return uow.Items<AdministrativePrescription>()
                .Where(x => x.Id == prescriptionId)
                .SelectMany(x => x.AdministrativeViolation)
                .FirstOrDefault(x => x.Person_Id == personId && x.TypePerson?.Id == typePersonId);
        }
    }

    public interface IAdministrativeViolationViewDAO : IAbstractGetAllDAO
    {
        List<PenaltyReportView> GetHalfSumAdmViolation(long? inspectorate_Id, DateTime beginDate, DateTime endDate);
    }

    /// <summary>
    /// Реестр протоколов: строки из хранимых протоколов
    /// </summary>
    public class AdministrativeViolationViewDAO : AbstractDAO<AdministrativeViolationView>, IAdministrativeViolationViewDAO
    {
        public AdministrativeViolationViewDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        protected override IEnumerable<object> Rows()
        {
            return uow.Items<Core.Data.AdministrativeViolation>().Select(x => new AdministrativeViolationView
            {
                Id = x.Id,
                ProtocolSerieNumber = x.ProtocolSerieNumber
            });
        }

        /// <summary>
        /// Протоколы периода (инспекции, если задана), штраф по статье которых можно оплатить в половинном размере
        /// </summary>
        public List<PenaltyReportView> GetHalfSumAdmViolation(long? inspectorate_Id, DateTime beginDate, DateTime endDate)
        {
            // A null inspectorate_Id turns off the inspectorate filter. Dates are compared by
            // calendar day, so times are ignored and both ends are inclusive: with both bounds on
            // the same day, every protocol of that day qualifies. Only articles with AllowHalfFine
            // true pass, which also drops protocols without an article, so the projection can read
            // ArticleViolations directly. HalfFine is Fine / 2 in decimal, e.g. 5001 gives 2500.5,
            // and it stays null when Fine is null.
            return uow.Items<Core.Data.AdministrativeViolation>()
                .Where(x => (inspectorate_Id == null || x.Inspectorate_Id == inspectorate_Id)
                    && x.OperationDate.Date >= beginDate.Date && x.OperationDate.Date <= endDate.Date
                    && x.ArticleViolations?.AllowHalfFine == true)
                .Select(x => new PenaltyReportView
                {
                    AdministrativeViolation_Id = x.Id,
                    ProtocolSerieNumber = x.ProtocolSerieNumber,
                    Fine = x.ArticleViolations.Fine,
                    HalfFine = x.ArticleViolations.Fine / 2
                })
                .ToList();
        }
    }

    public class AdministrationViolationDecisionDAO : AbstractDAO<AdministrationViolationDecision>, IAdministrationViolationDecisionDAO
    {
        public AdministrationViolationDecisionDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Постановления протокола (операции)
        /// </summary>
        public List<AdministrationViolationDecision> GetByOperation(long operation_Id)
        {
            // Returns the decisions of protocols with this Id, leaving out those without a
            // decision. An unknown Id, or a protocol with no decision, gives an empty list rather
            // than null.
            return uow.Items<Core.Data.AdministrativeViolation>()
                .Where(x => x.Id == operation_Id && x.AdministrationViolationDecision != null)
                .Select(x => x.AdministrationViolationDecision)
                .ToList();
        }
    }
}

namespace IS.DaldeNia.DAL.AdministrativeViolation.Interface
{
    public interface IAdministrationViolationDecisionDAO : IAbstractDAO<AdministrationViolationDecision>
    {
        List<AdministrationViolationDecision> GetByOperation(long operation_Id);
    }
}
