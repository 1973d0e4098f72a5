/*
 * Checks a prescription before it is stored and adds any problems as errors to the result passed
 * in. Validate first calls BuildItemView to reduce the prescription to a ValidationView. That view
 * records which linked protocol matches the prescription's own person type, which belongs to the
 * official person, whether each side has a protocol or a written note, and a person-type phrase
 * for messages. The checks then require at least one object violation, plus a linked protocol or a
 * note for each side that has measures. The person-view DAO is read once per call, so Person_Id
 * must be set.
 */
using IS.DaldeNia.BLL.AdministrativeViolation.Prescription.Validation.Interfaces;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Common;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Core.Data.Enum;
using System;
using System.Diagnostics;
using System.Linq;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription
{
    internal class PrescriptionNewValidationStrategy : IPrescriptionValidationStrategy
    {
        private readonly IPersonViewDAO _personViewDao;

        public PrescriptionNewValidationStrategy(
            IPersonViewDAO personViewDao
        )
        {
            // A missing DAO fails at construction instead of on the first validation, because
            // BuildItemView calls it every time.
            _personViewDao = personViewDao ?? throw new ArgumentNullException(nameof(personViewDao));
        }

        /// <summary>
        /// Errors are appended to the caller's result, which is also returned, so errors already in
        /// it are kept; no check stops the later ones from running.
        /// </summary>
        public ValidateResult Validate(AdministrativePrescription item, ValidateResult result, BaseParamValidate baseParamValidate)
        {
            var itemView = BuildItemView(item, baseParamValidate);

            // An empty object-violation list is reported, but the protocol checks below still run.
            if (item.PrescriptionObjectViolation.Count == 0)
            {
                result.AddError("Укажите машины или оборудование, для которых составляется представление.",
                    MessageType.Error);
            }

            // The juridical side has measures only when a non-official protocol of the
            // prescription's person type is linked or NoteJuridicalProtocol holds text; with
            // neither, no juridical check runs.
            if (itemView.IsMeasuresToJuridical)
            {
                if (!itemView.IsProtocolToJuridicalCreated &&
                    string.IsNullOrWhiteSpace(item.NoteJuridicalProtocol))
                {
                    result.AddError("Заполните причину отсутствия протокола для " + itemView.PersonTypeString,
                        MessageType.Error);
                }
                else
                {
                    // Matches on the person type alone, the same key BuildItemView used to pick
                    // ProtocolForJuridical.
                    var protocolForJurAdded = item.AdministrativeViolation.Any(x =>
                        x.TypePerson.Id == itemView.PersonTypeId);
                    if (itemView.IsProtocolToJuridicalCreated && !protocolForJurAdded)
                    {
                        result.AddError("Добавьте протокол об административном правонарушении для " + itemView.PersonTypeString,
                            MessageType.Error);
                    }
                }
            }

            // The official side follows the same pattern, with its protocols recognised by the
            // fixed OfficialPerson type id.
            if (itemView.IsMeasuresToOfficial)
            {
                // The official counts as chosen if either the loaded entity or its id is present,
                // so a request carrying only OfficialPerson_Id passes.
                if (item.OfficialPerson is null)
                {
                    if (!item.OfficialPerson_Id.HasValue)
                    {
                        result.AddError("Не выбрано должностное лицо.", MessageType.Error);
                    }
                }

                if (!itemView.IsProtocolToOfficialCreated &&
                    string.IsNullOrWhiteSpace(item.NoteOfficialProtocol))
                {
                    result.AddError("Заполните причину отсутствия протокола для должностного лица.",
                        MessageType.Error);
                }
                else
                {
                    var protocolForOffAdded = item.AdministrativeViolation.Any(x =>
                        x.TypePerson.Id == PersonTypeConsts.OfficialPerson);
                    if (itemView.IsProtocolToOfficialCreated && !protocolForOffAdded)
                    {
                        result.AddError("Добавьте протокол об административном правонарушении для должностного лица.",
                            MessageType.Error);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Every flag is derived once from the linked protocols, the two notes and one person
        /// lookup, so all of Validate's branches read the same values.
        /// </summary>
        private ValidationView BuildItemView(AdministrativePrescription item, BaseParamValidate baseParamValidate)
        {
            bool isOldTemplate = false;
            // IsOldTemplate stays false when adding; for other execute types it is true when the
            // prescription has no object violations.
            if (baseParamValidate.ExecuteType != ExecuteType.ToAdd)
            {
                isOldTemplate = !item.PrescriptionObjectViolation.Any();
            }

            // The juridical protocol must match the prescription's own person type and must not be
            // of the official type, so a prescription whose type is official never gets one; the
            // first match wins.
            var protocolForJuridical = item.AdministrativeViolation.FirstOrDefault(x =>
                x.TypePerson.Id == item.TypePerson.Id && x.TypePerson.Id != PersonTypeConsts.OfficialPerson
            );
            var protocolForOfficial = item.AdministrativeViolation.FirstOrDefault(x =>
                x.TypePerson.Id == PersonTypeConsts.OfficialPerson
            );

            // Person_Id is required; the assertion sits before the .Value read on the next line.
            Trace.Assert(item.Person_Id != null);
            var commonView = _personViewDao.GetCommonByIdFromPersonCommon(item.Person_Id.Value);
            var personTypeId = item.TypePerson.Id;
            // Only the physical group counts as physical; every other group id makes the person
            // juridical.
            var isPhysicalPerson = commonView.PersonGroup_Id == PersonGroupConsts.PhysicalPerson;
            var isJuridicalPerson = !isPhysicalPerson;
            var personTypeString = stringifyPersonType(personTypeId);

            return new ValidationView()
            {
                IsOldTemplate = isOldTemplate,
                ProtocolForJuridical = protocolForJuridical,
                ProtocolForOfficial = protocolForOfficial,
                IsMeasuresToJuridical = protocolForJuridical is not null
                                       || !string.IsNullOrWhiteSpace(item.NoteJuridicalProtocol),
                IsMeasuresToOfficial = protocolForOfficial is not null
                                       || !string.IsNullOrWhiteSpace(item.NoteOfficialProtocol),
                IsProtocolToJuridicalCreated = protocolForJuridical is not null,
                IsProtocolToOfficialCreated = protocolForOfficial is not null,
                IsPhysicalPerson = isPhysicalPerson,
                IsJuridicalPerson = isJuridicalPerson,
                PersonTypeString = personTypeString,
                PersonTypeId = personTypeId
            };
        }

        /// <summary>
        /// Maps the three listed person types to the phrase appended to error messages; any other
        /// id, the official type included, yields the bracketed unknown-type text.
        /// </summary>
        private string stringifyPersonType(long personTypeId)
        {
            string result = "<неизвестный тип лица>";
            switch (personTypeId)
            {
                case PersonTypeConsts.JuridicalPerson:
                    result = "юридического лица";
                    break;
                case PersonTypeConsts.PhysicalPerson:
                    result = "физического лица";
                    break;
                case PersonTypeConsts.IP:
                    result = "индивидуального предпринимателя";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Holds the derived flags for a single Validate call; as a struct it is copied by value
        /// when passed.
        /// </summary>
        private struct ValidationView
        {
            public bool IsOldTemplate { get; set; }
            public Core.Data.AdministrativeViolation ProtocolForJuridical { get; set; }
            public Core.Data.AdministrativeViolation ProtocolForOfficial { get; set; }
            public long PersonTypeId { get; set; }
            public bool IsMeasuresToJuridical { get; set; }
            public bool IsMeasuresToOfficial { get; set; }
            public bool IsProtocolToJuridicalCreated { get; set; }
            public bool IsProtocolToOfficialCreated { get; set; }
            public bool IsPhysicalPerson { get; set; }
            public bool IsJuridicalPerson { get; set; }
            public string PersonTypeString { get; set; }
        }
    }
}
