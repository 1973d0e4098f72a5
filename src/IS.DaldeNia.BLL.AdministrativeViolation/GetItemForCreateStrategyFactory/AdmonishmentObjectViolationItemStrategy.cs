/*
 * Builds a new AdmonishmentObjectViolation for creation. It first checks that the create
 * parameters are of the admonishment-violation type and name a parent admonishment. It then takes
 * a default item from the base strategy, links it to that admonishment and copies the machinery
 * type. Only the three supported machinery types pass, and any other value throws.
 */
using IS.DaldeNia.BLL.AdministrativeViolation.CreateParam;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Enums;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.Strategies;
using IS.DaldeNia.Platform.DAL.Common;
using System;

namespace IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory
{
    public class AdmonishmentObjectViolationItemStrategy : DefaultItemStrategy<AdmonishmentObjectViolation>
    {
        public AdmonishmentObjectViolationItemStrategy(UnitOfWorkBase uow, ICreateParam createParam) : base(uow, createParam)
        {
        }

        public override AdmonishmentObjectViolation Get()
        {
            var castParam = createParam as AdmonishmentObjectViolationCreateParam;

            if (castParam == null)
            {
                throw new Exception("Недопустимый тип CreateParam");
            }

            // A missing id and a zero id both count as absent, so 0 is never stored as the parent
            // link.
            if(castParam.AdministrativeAdmonishment_Id == null || castParam.AdministrativeAdmonishment_Id == 0)
            {
                throw new Exception("Отсутствует идентификатор предостережения");
            }

            // Both checks run before the base item is built, so bad parameters throw without
            // creating anything.
            var item = base.Get();
            item.AdministrativeAdmonishment_Id = castParam.AdministrativeAdmonishment_Id;
            // Each supported case writes back the same enum value as a long. For example, a
            // parameter holding the Car value leaves TypeMachinery_Id equal to
            // (long)TypeMachineryEnum.Car.
            switch((TypeMachineryEnum)castParam.TypeMachinery_Id)
            {
                case TypeMachineryEnum.Attraction:
                    item.TypeMachinery_Id = (long)TypeMachineryEnum.Attraction;
                    break;
                case TypeMachineryEnum.Car:
                    item.TypeMachinery_Id = (long)TypeMachineryEnum.Car;
                    break;
                case TypeMachineryEnum.Equipment:
                    item.TypeMachinery_Id = (long)TypeMachineryEnum.Equipment;
                    break;
                // Any value other than Attraction, Car or Equipment ends creation with an
                // exception instead of returning an item.
                default: throw new Exception("Неподдерживаемый тип нарушения");        
            }

            return item;
        }
    }
}
