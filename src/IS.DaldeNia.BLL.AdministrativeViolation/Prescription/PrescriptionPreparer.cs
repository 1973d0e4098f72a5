/*
 * Prepares a prescription before it is added, saved or deleted, working on a PrepareItemResult
 * that carries the item. Prepare runs four steps in a fixed order through the result's Prepare
 * chain. The first blocks deletion when protocols exist, and the second blocks editing
 * prescriptions that came from other sections. The third copies the series and number from the
 * attached prescription document, and the fourth replaces the protocol links with those the client
 * sent. Problems are reported with AddError on the shared result, and the protocol and person-view
 * DAOs are the only outside reads.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.AdministrativeViolation;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.Core.Data.Enum;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription
{
    internal class PrescriptionPreparer : IPrescriptionPreparer
    {
        protected IAdministrativeViolationDAO _protocolsDao;
        protected IPersonViewDAO _personViewDao;
        public PrescriptionPreparer(
            IAdministrativeViolationDAO protocolsDao,
            IPersonViewDAO personViewDao
        )
        {
            _protocolsDao = protocolsDao;
            _personViewDao = personViewDao;
        }

        /// <summary>
        /// jsonItem is the client's copy; only UpdateProtocols reads it, while the other steps look
        /// at prepResult.Item.
        /// </summary>
        public PrepareItemResult<AdministrativePrescription> Prepare(
            PrepareItemResult<AdministrativePrescription> prepResult,
            AdministrativePrescription jsonItem,
            ExecuteType executeType
        ) => prepResult
            .Prepare(x => { CheckViolationsOnDelete(x, executeType); })
            .Prepare(x => { CheckPermissions(x, executeType); })
            .Prepare(x => { PrepareSerieNumber(x); })
            .Prepare(x => { UpdateProtocols(x, jsonItem); })
            ;


        private void CheckViolationsOnDelete(
            PrepareItemResult<AdministrativePrescription> prepResult,
            ExecuteType executeType
        )
        {
            // Only deletion is checked; every other execute type leaves the result untouched.
            if (executeType != ExecuteType.ToDelete)
                return;
            var item = prepResult.Item;
            // A protocol for the official person is looked up first; only if none is found is the
            // main person checked, with a person type derived from the person's group.
            var protocol = _protocolsDao.GetByPrescription(
                item.Id,
                item.OfficialPerson_Id,
                PersonTypeConsts.OfficialPerson
            );
            if (protocol is null)
            {
                var personType = TryGetPersonType(item);
                protocol = _protocolsDao.GetByPrescription(item.Id, item.Person_Id, personType);
            }
            if (protocol is not null)
            {
                prepResult.AddError($"Невозможно удалить предписание, по которому созданы протоколы об административном правонарушении");
            }
        }

        /// <summary>
        /// Save and delete are refused when WorkOnLine_Id is set, and delete alone is also refused
        /// when RevisionViolation_Id is set; adding is not refused here. The lambda in Prepare
        /// discards the returned result.
        /// </summary>
        private PrepareItemResult<AdministrativePrescription> CheckPermissions(
            PrepareItemResult<AdministrativePrescription> prepResult, ExecuteType executeType)
        {
            if (executeType == ExecuteType.ToSave || executeType == ExecuteType.ToDelete)
            {
                if (prepResult.Item.WorkOnLine_Id is not null)
                {
                    prepResult.AddError($"Запрещено редактировать предписания, созданные из работы на линии! Для этого воспользуйтесь соответствующим разделом");
                }
            }

            if (executeType == ExecuteType.ToDelete)
            {
                if (prepResult.Item.RevisionViolation_Id is not null)
                {
                    prepResult.AddError($"Запрещено удалять предписания, созданные из раздела \"Проверки\"! Для этого воспользуйтесь соответствующим разделом");
                }
            }

            return prepResult;
        }

        private void PrepareSerieNumber(PrepareItemResult<AdministrativePrescription> prepResult)
        {
            // Takes the first attached special document whose type id, read directly or from the
            // loaded type, is the prescription type.
            var specDoc = prepResult.Item.OperationSpecialDocument
                .Where(x => TryGetSpecialDocumentTypeId(x) == PlatformSpecialDocumentTypeConsts.Prescription)
                .FirstOrDefault();

            // If no such document, document or block is present, the series and number become
            // null, overwriting any earlier values.
            prepResult.Item.PrescriptionSerie = specDoc?.SpecialDocument?.SpecialDocumentBlock?.Serie;
            prepResult.Item.PrescriptionNumber = specDoc?.SpecialDocument?.Number;
        }

        private long TryGetPersonType(AdministrativePrescription prescription)
        {
            PersonView personView = null;
            if (prescription.Person_Id is not null)
            {
                personView = _personViewDao.GetById(prescription.Person_Id.Value);
            }
            // A person-group id of 2 gives the juridical type; any other group, and a prescription
            // with no person, give the physical type.
            var isJuridicalPerson = personView?.PersonGroup_Id == 2;
            return isJuridicalPerson ? PersonTypeConsts.JuridicalPerson : PersonTypeConsts.PhysicalPerson;
        }

        private long? TryGetSpecialDocumentTypeId(OperationSpecialDocument opSpecDoc)
        {
            return opSpecDoc.SpecialDocumentType_Id ?? opSpecDoc?.SpecialDocumentType?.Id;
        }

        private void UpdateProtocols(
            PrepareItemResult<AdministrativePrescription> prepResult,
            AdministrativePrescription jsonItem
        )
        {
            // Changing the links is refused when the stored list already holds a protocol and the
            // sent set differs. For example, stored {5} and sent {7} or {} give an error naming
            // protocol 5. Stored {} and sent {7} passes, and stored {5} and sent {5} passes.
            if (!IsSameCollections(prepResult.Item.AdministrativeViolation, jsonItem.AdministrativeViolation))
            {
                var foundProtocol = prepResult.Item.AdministrativeViolation.FirstOrDefault();
                if (foundProtocol is not null)
                {
                    prepResult.AddError($"Для выбранного предписания уже создана связь с протоколом № {foundProtocol.ProtocolSerieNumber} от {foundProtocol.OperationDate}.\r\n"
                        + $"Для создания связи с другим протоколом необходимо удалить связь с текущим");
                    return;
                }
            }

            // Each sent protocol is reloaded by id, so stored entities rather than client copies
            // get linked. The list is then cleared and refilled, and it stays empty when nothing
            // was sent.
            var activeProtocols = jsonItem.AdministrativeViolation?.Count > 0
                ? jsonItem.AdministrativeViolation.Select(x => _protocolsDao.GetById(x.Id)).ToList()
                : null;
            prepResult.Item.AdministrativeViolation.Clear();
            if (activeProtocols is not null)
            {
                activeProtocols.ForEach(x => { prepResult.Item.AdministrativeViolation.Add(x); });
            }
        }

        /// <summary>
        /// Compares the lists as multisets of ids, so every id seen in either list must occur
        /// equally often in both. For example, {1,2} equals {2,1}, but {1,1,2} differs from {1,2,2}
        /// because id 1 counts 2 against 1; two empty lists are equal.
        /// </summary>
        private static bool IsSameCollections(
            System.Collections.Generic.ICollection<Core.Data.AdministrativeViolation> left,
            System.Collections.Generic.ICollection<Core.Data.AdministrativeViolation> right
        )
        {
            return left.Concat(right).Select(x => x.Id).Distinct()
                .All(id =>
                    left.Count(x => x.Id == id) == right.Count(x => x.Id == id)
            );
        }
    }
}
