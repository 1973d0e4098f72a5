/*
 * Validates and prepares a PrescriptionObjectViolation whose object is a vehicle. Validate
 * requires a name, a mark and at least one violation, and adds an error for each gap. Prepare
 * loads the referenced car by Car_Id, sets the item's Name from it and clears the attraction and
 * equipment links. Any failure becomes an error on the prepare result.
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
    internal class CarViolationValidPrepareStrategy: IValidPrepareStrategy
    {
        private readonly Lazy<IAbstractDAO<Core.Data.Car>> _lazyCarDao;
        /// <summary>
        /// The car DAO is resolved lazily from the unit of work. With the parameterless constructor
        /// the lazy holder is null, so reading this property without an override throws inside
        /// GetCar.
        /// </summary>
        protected virtual IAbstractDAO<Core.Data.Car> _carDao => _lazyCarDao.Value;

        public CarViolationValidPrepareStrategy(){ }

        public CarViolationValidPrepareStrategy(UnitOfWorkBase uow)
        {
            _lazyCarDao = new Lazy<IAbstractDAO<Core.Data.Car>>(() => new GetDAOFactory(uow).GetDAO<CarDAO, IAbstractDAO<Core.Data.Car>>());
        }

        public void Validate(PrescriptionObjectViolation item, ValidateResult result)
        {
            // Name is checked as it stands on the item, while Prepare separately overwrites it
            // from the stored car.
            if(string.IsNullOrWhiteSpace(item.Name)) result.AddError("Не заполнены обязательные поля записи: Наименование", MessageType.Error);
            if(string.IsNullOrWhiteSpace(item.Mark)) result.AddError("Не заполнены обязательные поля записи: Марка", MessageType.Error);
            if(item.ViolationType == null || item.ViolationType.Count < 1) result.AddError("Не заполнены обязательные поля записи: Нарушения", MessageType.Error);
        }

        public void Prepare(PrepareItemResult<PrescriptionObjectViolation> result)
        {
            try
            {
                var car = GetCar(result.Item);
                result.Item.Name = car.Name;
                result.Item.Attraction_Id = null;
                result.Item.Attraction = null;
                result.Item.Equipment_Id = null;
                result.Item.Equipment = null;
            }
            catch(Exception e)
            {
                // GetCar wraps its errors, so e.Message is its outer message rather than the root
                // cause.
                var errorMsg = $"Возникли проблемы при подготовке объекта нарушения: {e.Message}";
                result.AddError(errorMsg);
            }
        }

        private Core.Data.Car GetCar(PrescriptionObjectViolation item)
        {
            try
            { 
                // A null or zero Car_Id is treated as missing and reported through the same
                // wrapping as a lookup failure.
                if(!item.Car_Id.HasValue || item.Car_Id.Value == 0)
                    throw new Exception("Не указан идентификатор ТС");
                var id = item.Car_Id.Value;
                return _carDao.GetById(id);
            }
            catch(Exception e)
            {
                throw new Exception("Возникли проблемы при получении ТС", e);
            }
        }


    }
}
