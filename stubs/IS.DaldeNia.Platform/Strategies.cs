// Замена платформы производителя (IS.DaldeNia.Platform), которую получить нельзя: параметры и стратегии создания и получения записей.
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.Strategies;
using IS.DaldeNia.Platform.BLL.GetItemStrategy.Interface;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface
{
    public interface ICreateParam
    {
    }

    public class CreateParam : ICreateParam
    {
    }
}

namespace IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes
{
    public class OperationCreateParam : CreateParam
    {
        public long? Person_Id { get; set; }
    }
}

namespace IS.DaldeNia.Platform.BLL.CreateItemStrategy
{
    /// <summary>
    /// Стратегия новой записи для формы создания
    /// </summary>
    public interface IGetItemForCreateStrategy<T>
    {
        T Get();
    }

    public interface IGetItemForCreateStrategyFactory<T>
    {
        IGetItemForCreateStrategy<T> GetStrategy();
    }

    public class GetItemForCreateStrategyFactory<T> : IGetItemForCreateStrategyFactory<T> where T : new()
    {
        protected readonly UnitOfWorkBase uow;
        protected readonly ICreateParam param;
        protected readonly Inspector currentInspector;
        protected readonly Inspectorate currentInspectorate;

        public GetItemForCreateStrategyFactory(UnitOfWorkBase uow, ICreateParam param, Inspector inspector, Inspectorate inspectorate)
        {
            this.uow = uow;
            this.param = param;
            currentInspector = inspector;
            currentInspectorate = inspectorate;
        }

        protected virtual IGetItemForCreateStrategy<T> GetStrategy()
        {
            return new DefaultItemStrategy<T>(uow, param);
        }

        IGetItemForCreateStrategy<T> IGetItemForCreateStrategyFactory<T>.GetStrategy()
        {
            return GetStrategy();
        }
    }
}

namespace IS.DaldeNia.Platform.BLL.CreateItemStrategy.Strategies
{
    public class DefaultItemStrategy<T> : IGetItemForCreateStrategy<T> where T : new()
    {
        protected readonly UnitOfWorkBase uow;
        protected readonly ICreateParam createParam;

        public DefaultItemStrategy(UnitOfWorkBase uow, ICreateParam createParam)
        {
            this.uow = uow;
            this.createParam = createParam;
        }

        public virtual T Get()
        {
            return new T();
        }
    }
}

namespace IS.DaldeNia.Platform.BLL.GetItemStrategy.Interface
{
    /// <summary>
    /// Стратегия получения записи, которая будет сохранена, из присланной
    /// </summary>
    public interface IGetItemStrategy<T>
    {
        T GetItem(T item);
    }
}

namespace IS.DaldeNia.Platform.BLL.GetItemStrategy
{
    /// <summary>
    /// Стратегия получения записи, которая будет сохранена, над DAO записей
    /// </summary>
    public abstract class ItemStrategy<T> : IGetItemStrategy<T> where T : Entity
    {
        protected readonly IAbstractDAO<T> dao;
        protected readonly UnitOfWorkBase uow;

        protected ItemStrategy(IAbstractDAO<T> dao, UnitOfWorkBase uow)
        {
            this.dao = dao;
            this.uow = uow;
        }

        public T GetItem(T item)
        {
            return CreateItem(item);
        }

        protected abstract T CreateItem(T item);
    }

    /// <summary>
    /// Добавление: сохраняется сама присланная запись
    /// </summary>
    public class AddItemStrategy<T> : ItemStrategy<T> where T : Entity
    {
        public AddItemStrategy(IAbstractDAO<T> dao, UnitOfWorkBase uow) : base(dao, uow)
        {
        }

        protected override T CreateItem(T item)
        {
            return item;
        }
    }

    /// <summary>
    /// Изменение: в хранимую запись переносятся присланные скалярные и строковые свойства, без ссылок и коллекций
    /// </summary>
    public class EditItemStrategy<T> : ItemStrategy<T> where T : Entity
    {
        public EditItemStrategy(IAbstractDAO<T> dao, UnitOfWorkBase uow) : base(dao, uow)
        {
        }

        protected override T CreateItem(T item)
        {
            var stored = dao.GetById(item.Id);
            foreach (var property in typeof(T).GetProperties().Where(x => x.CanWrite && x.Name != nameof(Entity.Id) && IsScalar(x.PropertyType)))
            {
                property.SetValue(stored, property.GetValue(item));
            }
            return stored;
        }

        private static bool IsScalar(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
        }
    }

    /// <summary>
    /// Стратегии получения записи по виду действия
    /// </summary>
    public class GetItemStrategyFactory<T> where T : Entity
    {
        private readonly Dictionary<ExecuteType, IGetItemStrategy<T>> _strategies;

        public GetItemStrategyFactory(IAbstractDAO<T> dao, UnitOfWorkBase uow)
        {
            _strategies = new Dictionary<ExecuteType, IGetItemStrategy<T>>
            {
                [ExecuteType.ToAdd] = new AddItemStrategy<T>(dao, uow),
                [ExecuteType.ToSave] = new EditItemStrategy<T>(dao, uow),
                [ExecuteType.ToDelete] = new EditItemStrategy<T>(dao, uow)
            };
        }

        public void ReplaceStrategy(ExecuteType executeType, IGetItemStrategy<T> strategy)
        {
            _strategies[executeType] = strategy;
        }

        public IGetItemStrategy<T> GetStrategy(ExecuteType executeType)
        {
            return _strategies[executeType];
        }
    }
}
