/*
 * Builds a new administrative prescription from a create parameter and fills it with the current
 * inspector, the current inspectorate and dates. Get checks the parameter, takes the base item,
 * then sets the author, the dates and the person type. The person type is loaded through a DAO
 * that the constructor obtains from the unit of work.
 */
using System;
using IS.DaldeNia.BLL.AdministrativeViolation.CreateParam;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.Strategies;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.AdministrativeViolation
{
    internal class AdministrativePrescriptionItemStrategy : DefaultItemStrategy<AdministrativePrescription>
    {
        private readonly Inspector _curInspector;
        private readonly Inspectorate _curInspectorate;
        /// <summary>
        /// Created once per strategy; GetTypePerson uses it to turn the parameter's type id into an
        /// entity.
        /// </summary>
        protected readonly IAbstractDAO<TypePerson> _typePersonDao;

        public AdministrativePrescriptionItemStrategy(UnitOfWorkBase uow,
            Inspector curInspector,
            Inspectorate curInspectorate,
            ICreateParam createParam) : base(uow, createParam)
        {
            // Both are required because Get reads the inspector's name and post and the
            // inspectorate's name unconditionally.
            _curInspector = curInspector ?? throw new ArgumentNullException(nameof(curInspector));
            _curInspectorate = curInspectorate ?? throw new ArgumentNullException(nameof(curInspectorate));

            _typePersonDao = new GetDAOFactory(uow).GetDAO<DAL.AdministrativeViolation.TypePersonDAO,
                IAbstractDAO<TypePerson>>();
        }

        public override AdministrativePrescription Get()
        {
            var createParam = this.createParam as AdministrativePrescriptionCreateParam;
            if (createParam == null)
            {
                throw new Exception("Недопустимый тип CreateParam");
            }

            // Null and zero ids are rejected before base.Get runs, so no item is built for an
            // invalid parameter; other values, negative ones included, pass.
            if (createParam.Person_Id == null || createParam.Person_Id == 0)
            {
                throw new Exception("Отсутствует идентификатор лица");
            }

            var item = base.Get();
            // Captured once so all four dates below share the same instant.
            var now = DateTime.Now;

            item.Person_Id = createParam.Person_Id;
            item.OperationType_Id = 37;
            item.PrescriptionCreatingName = _curInspector.FullName;
            item.PrescriptionCreatingPost = _curInspector.Post;
            item.PrescriptionCreatingPlace = _curInspectorate.Name;
            item.OperationDate = now;
            item.ViolationDate = now;
            item.PrescriptionCreatingDate = now;
            item.PrescriptionReceiptDate = now;
            // AddMonths clamps to the month's last day: from 30 January, one month gives 28
            // February in a non-leap year, then two days give 2 March.
            item.PerfomanceDate = now.AddMonths(1).AddDays(2);
            item.TypePerson = GetTypePerson(createParam.TypePerson_Id);

            return item;
        }

        private TypePerson GetTypePerson(long typePersonId)
        {
            try
            {
                // This exception is thrown inside the try, so the catch wraps it too; callers see
                // the outer message with this one as the inner exception.
                if (typePersonId <= 0)
                    throw new Exception("Не указан идентификатор типа лица");

                return _typePersonDao.GetById(typePersonId);
            }
            catch (Exception ex)
            {
                throw new Exception("Возникли проблемы при получении типа лица", ex);
            }
        }
    }
}
