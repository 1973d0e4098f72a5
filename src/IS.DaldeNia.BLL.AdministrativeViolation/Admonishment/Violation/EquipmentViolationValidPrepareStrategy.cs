/*
 * Does the same as the attraction strategy, but for equipment. Validate requires violations, Name,
 * WorkNumber and Mark. Prepare loads the equipment by Equipment_Id, overwrites Mark and Name with
 * the stored values, and clears the attraction and car links. Lookup failures end up as an error
 * on the prepare result.
 */
using System;
using System.Linq;
using IS.DaldeNia.BLL.AdministrativeViolation.Admonishment.Violation;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Enums;
using IS.DaldeNia.DAL.Attraction;
using IS.DaldeNia.DAL.Equipment;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Common;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Admonishment.Violation
{
    internal class EquipmentViolationValidPrepareStrategy : IValidPrepareStrategy
    {
        // ленивые переменные
        readonly Lazy<IAbstractDAO<Core.Data.Equipment>> _lazyEquipDao;

        /// <summary>
        /// ленивая инициализация оборудования
        /// </summary>
        protected virtual IAbstractDAO<Core.Data.Equipment> _equipDao { get { return _lazyEquipDao.Value; } }

        /// <summary>
        /// Если по какой-либо причине конструктор не будет вызван с параметрами (uow), то произойдет ошибка в рантайме
        /// </summary>
        public EquipmentViolationValidPrepareStrategy() { }

        public EquipmentViolationValidPrepareStrategy(UnitOfWorkBase uow)
        {
            // The DAO is created on first use of _equipDao. With the parameterless constructor the
            // lazy field stays null.
            _lazyEquipDao = new Lazy<IAbstractDAO<Core.Data.Equipment>>(() => new GetDAOFactory(uow).GetDAO<EquipmentDAO, IAbstractDAO<Core.Data.Equipment>>());
        }

        public void Validate(AdmonishmentObjectViolation item, ValidateResult result)
        {
            if (item.ViolationType == null || item.ViolationType.Count < 1)
            {
                result.AddError("Не заполнены обязательные поля записи: Нарушения");
            }
            if (string.IsNullOrWhiteSpace(item.Name))
            {
                result.AddError("Не заполнены обязательные поля записи: Наименование");
            }
            if (string.IsNullOrWhiteSpace(item.WorkNumber))
            {
                result.AddError("Не заполнены обязательные поля записи: Заводской номер");
            }
            // Only null is rejected here, so an empty or whitespace Mark passes this check.
            if (item.Mark == null)
            {
                result.AddError("Не заполнены обязательные поля записи: Марка");
            }
        }

        public void Prepare(PrepareItemResult<AdmonishmentObjectViolation> result)
        {
            try
            {
                // Any exception from GetEquipment carries the wrapper message, which is the text
                // added to the result below.
                var eq = GetEquipment(result.Item);
                // A null EquipmentMark or a null lookup result is caught below and reported as a
                // prepare error.
                result.Item.Mark = eq.EquipmentMark.Name;
                result.Item.Name = eq.Name;
                result.Item.Attraction_Id = null;
                result.Item.Attraction = null;
                result.Item.Car_Id = null;
                result.Item.Car = null;
            }
            catch (Exception ex)
            {
                var errMsg = "Возникли проблемы при подготовке объекта нарушения: " + ex.Message;
                result.AddError(errMsg);
            }
        }

        private Core.Data.Equipment GetEquipment(AdmonishmentObjectViolation item)
        {
            try
            {
                // A null id and 0 both mean that no equipment was given.
                if (!item.Equipment_Id.HasValue || item.Equipment_Id.Value == 0)
                {
                    throw new Exception("Не указан идентификатор инструмента");
                }
                var id = item.Equipment_Id.Value;
                return _equipDao.GetById(id);
            }
            catch (Exception ex)
            {
                throw new Exception("Возникли проблемы при получении инструмента", ex);
            }
        }
    }
}
