/*
 * Checks and prepares an admonishment violation record whose object is a vehicle. Validate adds a
 * "data is null" error to the given result for each missing required field (name, mark, at least
 * one violation type); all three checks run, so several errors can be added at once. Prepare loads
 * the vehicle by the record's Car_Id, copies its name onto the record and clears the attraction
 * and equipment links. Any failure in Prepare becomes an error on the prepare result, not an
 * exception. Prepare needs the constructor that takes a unit of work, unless a subclass overrides
 * _carDao.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Admonishment.Violation
{
    class CarViolationValidPrepareStrategy : IValidPrepareStrategy
    {
        private readonly System.Lazy<IAbstractDAO<Car>> _lazyCarDao;
        /// <summary>
        /// The DAO is created on first access, so an instance that only validates never builds it.
        /// Being virtual, it can be replaced by a subclass.
        /// </summary>
        protected virtual IAbstractDAO<Car> _carDao => _lazyCarDao.Value;

        public CarViolationValidPrepareStrategy()
        {
        }

        public CarViolationValidPrepareStrategy(UnitOfWorkBase uow)
        {
            _lazyCarDao = new System.Lazy<IAbstractDAO<Car>>(() =>
                new Platform.BLL.GetDAOFactory(uow).GetDAO<DAL.Registration.CarDAO, IAbstractDAO<Car>>()
            );
        }

        public void Validate(AdmonishmentObjectViolation item, Platform.BLL.Common.ValidateResult result)
        {
            if (string.IsNullOrWhiteSpace(item.Name))
                result.AddError("Не заполнены обязательные поля записи: Наименование", MessageType.DataIsNull);

            if (string.IsNullOrWhiteSpace(item.Mark))
                result.AddError("Не заполнены обязательные поля записи: Марка", MessageType.DataIsNull);

            //На данный момент обязательно нужно указание хотя бы 1 нарушения для данного типа 
            if (item.ViolationType == null || item.ViolationType.Count < 1)
                result.AddError("Не заполнены обязательные поля записи: Нарушения", MessageType.DataIsNull);
        }

        public void Prepare(PrepareItemResult<AdmonishmentObjectViolation> result)
        {
            try
            {
                // A missing id or a failed lookup throws from GetCar. A null car throws at
                // car.Name. Both land in the catch below.
                var car = GetCar(result.Item);
                result.Item.Name = car.Name;
                // The record keeps only the vehicle as its object.
                result.Item.Attraction_Id = null;
                result.Item.Attraction = null;
                result.Item.Equipment_Id = null;
                result.Item.Equipment = null;
            }
            catch (System.Exception ex)
            {
                var errorMessage = "Возникли проблемы при подготовке объекта нарушения: " + ex.Message;
                // For failures inside GetCar, ex is GetCar's wrapper, so only the wrapper's text
                // is added, not the inner reason.
                result.AddError(errorMessage);
            }
        }

        private Car GetCar(AdmonishmentObjectViolation item)
        {
            try
            {
                // An id of 0 counts as missing, just like null.
                if (!item.Car_Id.HasValue || item.Car_Id.Value == 0)
                    throw new System.Exception("Не указан идентификатор ТС");
                var id = item.Car_Id.Value;
                return _carDao.GetById(id);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Возникли проблемы при получении ТС", ex);
            }
        }
    }
}
