/*
 * Builds a new PrescriptionObjectViolation for creation. It requires prescription-violation create
 * parameters that name a parent prescription, then takes a default item from the base strategy. It
 * sets both the parent id and the loaded parent prescription entity, and copies the machinery
 * type. The prescription DAO is resolved through GetDAOFactory on the same unit of work, and only
 * the Attraction, Car and Equipment types are accepted.
 */
using System;
using IS.DaldeNia.BLL.AdministrativeViolation.CreateParam;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Enums;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.Strategies;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory
{
    public class PrescriptionObjectViolationItemStrategy : DefaultItemStrategy<PrescriptionObjectViolation>
    {
        private readonly IAbstractDAO<AdministrativePrescription> _prescrDao;

        public PrescriptionObjectViolationItemStrategy(UnitOfWorkBase uow, ICreateParam createParam) : base(uow, createParam)
        {
            // The DAO is created once in the constructor, so each strategy instance reuses one DAO
            // for every Get call.
            _prescrDao = new Platform.BLL.GetDAOFactory(uow).GetDAO<DAL.AdministrativeViolation.AdministrativePrescriptionDAO, IAbstractDAO<AdministrativePrescription>>();
        }

        public override PrescriptionObjectViolation Get()
        {
            var castParam = createParam as PrescriptionObjectViolationCreateParam;
            if (castParam == null)
            {
                throw new Exception("Недопустимый тип CreateParam");
            }

            // Null and zero are both rejected, which also means the .Value read below never sees a
            // missing id.
            if (castParam.AdministrativePrescription_Id == null || castParam.AdministrativePrescription_Id == 0)
            {
                throw new Exception("Отсутствует идентификатор предписания");
            }

            var item = base.Get();
            item.AdministrativePrescription_Id = castParam.AdministrativePrescription_Id;
            // Loading the entity as well as setting the id gives the new item its parent
            // prescription object, not just the foreign key.
            item.AdministrativePrescription = _prescrDao.GetById(item.AdministrativePrescription_Id.Value);
            switch ((TypeMachineryEnum)castParam.TypeMachinery_Id)
            {
                // Each supported case stores the enum value back as a long; for example, the
                // Equipment value stays Equipment.
                case TypeMachineryEnum.Attraction:
                    item.TypeMachinery_Id = (long)TypeMachineryEnum.Attraction;
                    break;
                case TypeMachineryEnum.Car:
                    item.TypeMachinery_Id = (long)TypeMachineryEnum.Car;
                    break;
                case TypeMachineryEnum.Equipment:
                    item.TypeMachinery_Id = (long)TypeMachineryEnum.Equipment;
                    break;
                // Any other machinery type throws, so no item is returned for it.
                default: throw new Exception("Неподдерживаемый тип нарушения");
            }

            return item;
        }
    }
}
