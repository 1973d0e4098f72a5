/*
 * Operation subclasses for prescription, admonishment and protocol, plus the decision attached to
 * a protocol. Fields such as OperationDate, Inspectorate_Id and Person_Id come from Operation and
 * are read by the DAOs. A prescription owns its object violations and its protocols. A protocol
 * points to its person type, its article and its decision.
 */
using System;
using System.Collections.Generic;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Адм. предписание
    /// </summary>
    public class AdministrativePrescription : Operation
    {
        public DateTime? ViolationDate { get; set; }
        public DateTime? PrescriptionCreatingDate { get; set; }
        public DateTime? PrescriptionReceiptDate { get; set; }
        public DateTime? PerfomanceDate { get; set; }
        public string PrescriptionCreatingName { get; set; }
        public string PrescriptionCreatingPost { get; set; }
        public string PrescriptionCreatingPlace { get; set; }
        public string PrescriptionSerie { get; set; }
        public string PrescriptionNumber { get; set; }
        public string WorkNumber { get; set; }
        public string GrzNumber { get; set; }
        public string NoteJuridicalProtocol { get; set; }
        public string NoteOfficialProtocol { get; set; }
        public long? OfficialPerson_Id { get; set; }
        public PersonView OfficialPerson { get; set; }
        /// <summary>
        /// Copied into AdministrativePrescriptionView.WorkOnline_Id by the prescription register
        /// DAO.
        /// </summary>
        public long? WorkOnLine_Id { get; set; }
        public long? RevisionViolation_Id { get; set; }
        public TypePerson TypePerson { get; set; }
        /// <summary>
        /// Both collections start as empty HashSets, so code can add to them on a new prescription
        /// without a null check.
        /// </summary>
        public ICollection<PrescriptionObjectViolation> PrescriptionObjectViolation { get; set; } = new HashSet<PrescriptionObjectViolation>();
        /// <summary>
        /// AdministrativeViolationDAO.GetByPrescription searches this collection for a protocol by
        /// person and person type.
        /// </summary>
        public ICollection<AdministrativeViolation> AdministrativeViolation { get; set; } = new HashSet<AdministrativeViolation>();
    }

    /// <summary>
    /// Адм. предостережение
    /// </summary>
    public class AdministrativeAdmonishment : Operation
    {
        public DateTime? ViolationDate { get; set; }
        public DateTime? FormationDate { get; set; }
        public DateTime? ReceivingDate { get; set; }
        public DateTime? DueDate { get; set; }
        public string CreatingName { get; set; }
        public string CreatingPost { get; set; }
        public string AdmonishmentSerie { get; set; }
        public string AdmonishmentNumber { get; set; }
        public ICollection<AdmonishmentObjectViolation> AdmonishmentObjectViolation { get; set; } = new HashSet<AdmonishmentObjectViolation>();
    }

    /// <summary>
    /// Протокол об адм. правонарушении
    /// </summary>
    public class AdministrativeViolation : Operation
    {
        public string ProtocolSerieNumber { get; set; }
        /// <summary>
        /// GetByPrescription compares TypePerson.Id, so a protocol with no TypePerson never matches
        /// there.
        /// </summary>
        public TypePerson TypePerson { get; set; }
        /// <summary>
        /// The half-fine report reads Fine and AllowHalfFine through this reference and skips
        /// protocols where it is null.
        /// </summary>
        public ArticleViolations ArticleViolations { get; set; }
        /// <summary>
        /// AdministrationViolationDecisionDAO.GetByOperation returns this decision and skips
        /// protocols where it is null.
        /// </summary>
        public AdministrationViolationDecision AdministrationViolationDecision { get; set; }
    }

    /// <summary>
    /// Постановление по адм. правонарушению
    /// </summary>
    public class AdministrationViolationDecision : Entity
    {
        public string ResolutionSerie { get; set; }
        public long? ResolutionNumber { get; set; }
        public DateTime? ResolutionCreatingDatetime { get; set; }
        public DateTime? PerfomanceDate { get; set; }
        public DateTime? ActivateDate { get; set; }
        public DateTime? MaxPerfomanceDate { get; set; }
    }
}
