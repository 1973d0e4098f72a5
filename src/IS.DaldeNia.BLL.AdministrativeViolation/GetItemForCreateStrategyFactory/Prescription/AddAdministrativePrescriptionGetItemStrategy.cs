/*
 * Creates AdministrativePrescription records through the shared add-item flow. It replaces the
 * incoming TypePerson reference with the entity loaded by its id, so the new record points at a
 * stored TypePerson.
 */
using System;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.GetItemStrategy;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory.Prescription
{
    public class AddAdministrativePrescriptionGetItemStrategy : AddItemStrategy<AdministrativePrescription>
    {
        private readonly IAbstractDAO<TypePerson> _typePersonDao;

        public AddAdministrativePrescriptionGetItemStrategy(IAbstractDAO<AdministrativePrescription> dao, UnitOfWorkBase uow, IAbstractDAO<TypePerson> typePersonDao) : base(dao, uow)
        {
            // A null TypePerson DAO is rejected at construction rather than failing later inside
            // CreateItem.
            _typePersonDao = typePersonDao ?? throw new ArgumentNullException(nameof(typePersonDao));
        }

        protected override AdministrativePrescription CreateItem(AdministrativePrescription item)
        {
            var created = base.CreateItem(item);

            // The id is read from the incoming item, so item.TypePerson must not be null.
            created.TypePerson = _typePersonDao.GetById(item.TypePerson.Id);

            return created;
        }
    }
}
