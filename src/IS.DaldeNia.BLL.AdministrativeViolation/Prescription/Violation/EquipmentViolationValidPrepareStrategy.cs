/*
 * Validates and prepares a PrescriptionObjectViolation whose object is equipment. Validate
 * requires at least one violation, a name, a factory number and a mark, and adds an error for each
 * gap. Prepare loads the referenced equipment, takes both the mark and the name from it and clears
 * the attraction and car links. Any failure becomes an error on the prepare result.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Enums;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Common;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.DAL.Attraction;
using IS.DaldeNia.DAL.Registration;
using IS.DaldeNia.DAL.Equipment;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription.Violation
{
    internal class EquipmentViolationValidPrepareStrategy: IValidPrepareStrategy
    {
        private readonly Lazy<IAbstractDAO<Equipment>> _lazyEquipDao;
        /// <summary>
        /// The equipment DAO is resolved lazily from the unit of work. With the parameterless
        /// constructor the lazy holder is null, so reading this property without an override throws
        /// inside GetEquipment.
        /// </summary>
        protected virtual IAbstractDAO<Equipment> _equipDao => _lazyEquipDao.Value;

        public EquipmentViolationValidPrepareStrategy(){ }

        public EquipmentViolationValidPrepareStrategy(UnitOfWorkBase uow)
        {
            _lazyEquipDao = new Lazy<IAbstractDAO<Equipment>>(() => new GetDAOFactory(uow).GetDAO<EquipmentDAO, IAbstractDAO<Equipment>>());
        }
        public void Validate(PrescriptionObjectViolation item, ValidateResult result)
        {
            if(item.ViolationType == null || item.ViolationType.Count < 1) result.AddError("Не заполнены обязательные поля записи: Нарушения", MessageType.Error);
            if(string.IsNullOrWhiteSpace(item.Name)) result.AddError("Не заполнены обязательные поля записи: Наименование", MessageType.Error);
            if(string.IsNullOrWhiteSpace(item.WorkNumber)) result.AddError("Не заполнены обязательные поля записи: Заводской номер", MessageType.Error);
            // Mark is tested only for null here, so an empty or blank mark passes, whereas Name
            // and WorkNumber must contain non-whitespace text.
            if(item.Mark == null) result.AddError("Не заполнены обязательные поля записи: Марка", MessageType.Error);
        }

        public void Prepare(PrepareItemResult<PrescriptionObjectViolation> result)
        {
            try
            {
                var equip = GetEquipment(result.Item);
                // Both Mark and Name are overwritten from the stored equipment, so values the item
                // carried for them do not survive preparation.
                result.Item.Mark = equip.EquipmentMark.Name;
                result.Item.Name = equip.Name;
                result.Item.Attraction_Id = null;
                result.Item.Attraction = null;
                result.Item.Car_Id = null;
                result.Item.Car = null;
            }
            catch(Exception e)
            {
                // GetEquipment wraps its errors, so e.Message is its outer message rather than the
                // root cause.
                var errorMsg = $"Возникли проблемы при подготовке объекта нарушения: {e.Message}";
                result.AddError(errorMsg);
            }
        }

        private Equipment GetEquipment(PrescriptionObjectViolation item)
        {
            try
            { 
                // A null or zero Equipment_Id counts as missing and is reported through the same
                // wrapping as a lookup failure.
                if(!item.Equipment_Id.HasValue || item.Equipment_Id.Value == 0)
                    throw new Exception("Не указан идентификатор инструмента");
                var id = item.Equipment_Id.Value;
                return _equipDao.GetById(id);
            }
            catch(Exception e)
            {
                throw new Exception("Возникли проблемы при получении инструмента", e);
            }
        }


    }
}
