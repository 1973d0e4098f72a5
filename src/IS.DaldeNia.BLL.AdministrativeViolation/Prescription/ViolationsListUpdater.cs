/*
 * Applies the client's edits of a prescription's object-violation list to the stored prescription.
 * UpdateViolations gets the deleted and changed entries from the request through the changes
 * extractor. It removes and deletes matching stored violations first, then saves changed ones in
 * place or adds new ones. All of this goes through a PrescriptionObjectViolationBLL built on the
 * same unit of work and user rights. SaveViolation links each violation to the prescription and
 * swaps the saved entity into its collection, and failures become errors on the shared prepare
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.BLL.AdministrativeViolation.Prescription.Violation;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.BLL.Interface;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription
{
    public class ViolationsListUpdater : IViolationsListUpdater
    {
        private readonly List<UserRights> _userRights;
        private readonly UnitOfWorkBase _uow;

        protected virtual IAbstractCRUDBLL<Core.Data.PrescriptionObjectViolation,Core.Data.Infrastructure.ParamQuery.AdministrativeViolation.PrescriptionObjectViolationQueryParam> _violationsBll { get; }
        protected virtual IViolationsListChangesExtractor _listChangesExtractor { get; }

        public ViolationsListUpdater(
            List<UserRights> userRights,
            UnitOfWorkBase uow
        )
        {
            _userRights = userRights;
            _uow = uow;

            // The inner BLL shares the caller's rights and unit of work, and both without-save
            // flags are set on it.
            _violationsBll = new PrescriptionObjectViolationBLL(_userRights, _uow)
            {
                IsDeleteWithoutSave = true,
                IsChangeWithoutSave = true,
            };
            _listChangesExtractor = new ViolationsListChangesExtractor();
        }

        public PrepareItemResult<AdministrativePrescription> UpdateViolations(
            PrepareItemResult<AdministrativePrescription> prepResult,
            QueryParamDeserialize queryParamDeserialize
        )
        {
            // The snapshot is taken before any change, so the indices found below stay valid while
            // items are removed from and added to the live collection.
            var existingViolations = prepResult.Item.PrescriptionObjectViolation.ToList();
            var changedViolations = _listChangesExtractor.Extract(queryParamDeserialize);

            // The check comes after extraction, so the request is read even when an earlier step
            // failed, but nothing is changed in that case.
            if (!prepResult.IsSuccessPrepare)
            {
                return prepResult;
            }

            //Обрабатываю удалённые НАРУШЕНИЯ
            foreach (var itemDelete in changedViolations.DeletedViolations)
            {
                // An index of -1 means the deleted entry has no stored counterpart, so it is
                // skipped.
                var analogIndex = PrescriptionObjectViolationViewWebDAO.TryGetAnalogIndex(existingViolations, itemDelete);
                if (analogIndex > -1)
                {
                    var validateParam = new BaseParamValidate();
                    var existingViolation = existingViolations[analogIndex];
                    // The violation is taken out of the prescription's collection before the
                    // delete call.
                    prepResult.Item.PrescriptionObjectViolation.Remove(existingViolation);
                    _violationsBll.DeleteItem(existingViolation.Id, validateParam, queryParamDeserialize);
                }
            }
            //Обрабатываю измененные НАРУШЕНИЯ
            foreach (var partialChangedItem in changedViolations.UpdatedViolations)
            {
                // Deletions are processed before updates. A matched entry only copies its
                // violation type onto the stored violation before saving, while an unmatched entry
                // is added as sent.
                var analogIndex = PrescriptionObjectViolationViewWebDAO.TryGetAnalogIndex(existingViolations, partialChangedItem);
                if (analogIndex > -1)
                {
                    var changedViolation = existingViolations[analogIndex];
                    changedViolation.ViolationType = partialChangedItem.ViolationType;
                    SaveViolation(prepResult, ExecuteType.ToSave, changedViolation, queryParamDeserialize);
                }
                else
                {
                    SaveViolation(prepResult, ExecuteType.ToAdd, partialChangedItem, queryParamDeserialize);
                }
            }
            return prepResult;
        }


        /// Сохранение объекта (ExecuteType.ToAdd или ExecuteType.ToSave) 
        private void SaveViolation(
            PrepareItemResult<AdministrativePrescription> result,
            ExecuteType executeType,
            Core.Data.PrescriptionObjectViolation item,
            QueryParamDeserialize queryParamDeserialize
        )
        {
            try
            {
                // Both the navigation and the id point at this prescription before saving.
                item.AdministrativePrescription = result.Item;
                item.AdministrativePrescription_Id = result.Item.Id;

                var saveResult = _violationsBll.SaveWithPrepareItem(
                    item,
                    executeType,
                    queryParamDeserialize,
                    new BaseParamValidate()
                );
                // On success, the entity returned by the save takes the passed one's place:
                // appended for ToAdd, swapped in for ToSave, and only removed for ToDelete.
                if (saveResult.IsSaved)
                {
                    if (executeType == ExecuteType.ToAdd)
                    {
                        result.Item.PrescriptionObjectViolation.Add((Core.Data.PrescriptionObjectViolation)saveResult.Item);
                    }
                    else if (executeType == ExecuteType.ToSave)
                    {
                        result.Item.PrescriptionObjectViolation.Remove(item);
                        result.Item.PrescriptionObjectViolation.Add((Core.Data.PrescriptionObjectViolation)saveResult.Item);
                    }
                    else if (executeType == ExecuteType.ToDelete)
                    {
                        result.Item.PrescriptionObjectViolation.Remove(item);
                    }
                }
                else
                {
                    // A failed save records its message as an error and leaves the collection as
                    // it was.
                    result.AddError(saveResult.Message);
                }
                // Questions from the save are forwarded whether or not it succeeded.
                result.QuestionsRange(saveResult.Questions);
            }
            catch (Exception e)
            {
                // An exception becomes an error carrying its message, so one failing violation
                // does not stop the loops in UpdateViolations.
                var message = $"Возникли непридведенные проблемы при сохранении объекта нарушения: " + e.Message;
                result.AddError(message);
            }
        }
    }
}
