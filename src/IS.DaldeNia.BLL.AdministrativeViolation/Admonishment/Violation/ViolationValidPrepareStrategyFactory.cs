/*
 * Picks the validate/prepare strategy for an admonishment violation from its TypeMachinery_Id.
 * Each of the three strategies is built on its first request and then reused for the factory's
 * lifetime. All of them share the uow passed to the constructor.
 */
using System;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Enums;
using IS.DaldeNia.Platform.DAL.Common;



namespace IS.DaldeNia.BLL.AdministrativeViolation.Admonishment.Violation
{
    internal class ViolationValidPrepareStrategyFactory : IViolationValidPrepareStrategyFactory
    {
        private readonly Lazy<AttractionViolationValidPrepareStrategy> _attractionStrategy;
        private readonly Lazy<CarViolationValidPrepareStrategy> _carStrategy;
        private readonly Lazy<EquipmentViolationValidPrepareStrategy> _equipStrategy;

        public ViolationValidPrepareStrategyFactory(UnitOfWorkBase uow)
        {
            _attractionStrategy = new Lazy<AttractionViolationValidPrepareStrategy>(() => new AttractionViolationValidPrepareStrategy(uow));
            _carStrategy = new Lazy<CarViolationValidPrepareStrategy>(() => new CarViolationValidPrepareStrategy(uow));
            _equipStrategy = new Lazy<EquipmentViolationValidPrepareStrategy>(() => new EquipmentViolationValidPrepareStrategy(uow));
        }

        public IValidPrepareStrategy GetStrategy(AdmonishmentObjectViolation item)
        {
            // A null item becomes null through ?. and goes to default, and so does any id outside
            // the three cases. Both throw the unsupported-type exception.
            switch ((TypeMachineryEnum?)item?.TypeMachinery_Id)
            {
                case TypeMachineryEnum.Attraction:
                    return _attractionStrategy.Value;
                case TypeMachineryEnum.Car:
                    return _carStrategy.Value;
                case TypeMachineryEnum.Equipment:
                    return _equipStrategy.Value;
                default:
                    throw new Exception("Неподдерживаемый тип нарушения");
            }
        }
    }
}
