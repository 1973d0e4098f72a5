/*
 * Plain AbstractDAO classes for attractions, equipment, cars, raid event types and persons. They
 * sit in namespaces whose names match entity names, so entity types there are written with the
 * Core.Data qualifier. Only PersonViewDAO adds a method.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Attraction
{
    public class AttractionDAO : AbstractDAO<Core.Data.Attraction>
    {
        public AttractionDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }

    public class AttractionMarkDAO : AbstractDAO<AttractionMark>
    {
        public AttractionMarkDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}

namespace IS.DaldeNia.DAL.Equipment
{
    public class EquipmentDAO : AbstractDAO<Core.Data.Equipment>
    {
        public EquipmentDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}

namespace IS.DaldeNia.DAL.Registration
{
    /// <summary>
    /// The example saves its car through this DAO.
    /// </summary>
    public class CarDAO : AbstractDAO<Car>
    {
        public CarDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}

namespace IS.DaldeNia.DAL.Operation
{
    public class WorkOnLineRaidEventTypeDAO : AbstractDAO<WorkOnLineRaidEventType>
    {
        public WorkOnLineRaidEventTypeDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}

namespace IS.DaldeNia.DAL.NSI
{
    public interface IPersonViewDAO : IAbstractDAO<PersonView>
    {
        PersonView GetCommonByIdFromPersonCommon(long id);
    }

    public class PersonViewDAO : AbstractDAO<PersonView>, IPersonViewDAO
    {
        public PersonViewDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Общие сведения о лице
        /// </summary>
        public PersonView GetCommonByIdFromPersonCommon(long id)
        {
            // Delegates straight to AbstractDAO.GetById, so it returns exactly what GetById
            // returns for that id; it is the only method IPersonViewDAO adds.
            return GetById(id);
        }
    }
}
