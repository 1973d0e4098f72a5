// Замена платформы производителя (IS.DaldeNia.Platform), которую получить нельзя: единица работы в памяти и DAO над ней.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Единица работы: сущности в памяти, по списку на тип, как карта идентичности.
    /// Commit запоминает состояние хранимых сущностей, Rollback его возвращает.
    /// При Commit хранимая сущность, ссылающаяся на другую хранимую (X рядом с X_Id; присланный экземпляр
    /// только с Id означает хранимый с этим Id), встаёт в коллекцию своего типа у той сущности, как при чтении из базы.
    /// </summary>
    public class UnitOfWorkBase
    {
        private readonly Dictionary<Type, List<Entity>> _sets = new Dictionary<Type, List<Entity>>();
        private Dictionary<Type, List<Entity>> _committedSets = new Dictionary<Type, List<Entity>>();
        private Dictionary<Entity, object[]> _committedValues = new Dictionary<Entity, object[]>();

        public IEnumerable<T> Items<T>() where T : Entity
        {
            return Set(typeof(T)).Cast<T>();
        }

        public T GetById<T>(long id) where T : Entity
        {
            return Items<T>().FirstOrDefault(x => x.Id == id);
        }

        public void Save(Entity entity)
        {
            var set = Set(entity.GetType());
            if (set.Contains(entity))
            {
                return;
            }
            if (entity.Id == 0)
            {
                entity.Id = set.Count == 0 ? 1 : set.Max(x => x.Id) + 1;
            }
            set.RemoveAll(x => x.Id == entity.Id);
            set.Add(entity);
        }

        /// <summary>
        /// Удаляет сущность и убирает её из коллекций остальных хранимых сущностей
        /// </summary>
        public void Delete(Entity entity)
        {
            Set(entity.GetType()).Remove(entity);
            foreach (var stored in Stored())
            {
                foreach (var collection in CollectionsFor(stored, entity))
                {
                    CollectionType(collection).GetMethod("Remove").Invoke(collection.GetValue(stored), new object[] { entity });
                }
            }
        }

        public void Commit()
        {
            foreach (var stored in Stored())
            {
                var properties = Properties(stored.GetType());
                foreach (var idProperty in properties.Where(x => x.Name.EndsWith("_Id")))
                {
                    var referenceProperty = properties.FirstOrDefault(x => x.Name + "_Id" == idProperty.Name);
                    var reference = referenceProperty?.GetValue(stored) as Entity;
                    if (reference != null)
                    {
                        idProperty.SetValue(stored, reference.Id);
                        var storedReference = Set(reference.GetType()).FirstOrDefault(x => x.Id == reference.Id);
                        if (storedReference != null)
                        {
                            referenceProperty.SetValue(stored, storedReference);
                            foreach (var collection in CollectionsFor(storedReference, stored))
                            {
                                CollectionType(collection).GetMethod("Add").Invoke(collection.GetValue(storedReference), new object[] { stored });
                            }
                        }
                    }
                }
            }
            _committedSets = _sets.ToDictionary(x => x.Key, x => x.Value.ToList());
            _committedValues = Stored().ToDictionary(x => x, x => Properties(x.GetType())
                .Select(p => ElementType(p) != null && p.GetValue(x) is IEnumerable items
                    ? new CollectionState { Collection = items, Items = items.Cast<object>().ToList() }
                    : p.GetValue(x))
                .ToArray());
        }

        public void Rollback()
        {
            _sets.Clear();
            foreach (var set in _committedSets)
            {
                _sets[set.Key] = set.Value.ToList();
            }
            foreach (var committed in _committedValues)
            {
                var properties = Properties(committed.Key.GetType());
                for (var i = 0; i < properties.Length; i++)
                {
                    var state = committed.Value[i] as CollectionState;
                    properties[i].SetValue(committed.Key, state == null ? committed.Value[i] : state.Collection);
                    if (state != null)
                    {
                        var collectionType = CollectionType(properties[i]);
                        collectionType.GetMethod("Clear").Invoke(state.Collection, null);
                        state.Items.ForEach(item => collectionType.GetMethod("Add").Invoke(state.Collection, new[] { item }));
                    }
                }
            }
        }

        private List<Entity> Set(Type type)
        {
            if (!_sets.TryGetValue(type, out var set))
            {
                _sets[type] = set = new List<Entity>();
            }
            return set;
        }

        private List<Entity> Stored()
        {
            return _sets.Values.SelectMany(x => x).ToList();
        }

        private static PropertyInfo[] Properties(Type type)
        {
            return type.GetProperties().Where(x => x.CanRead && x.CanWrite).ToArray();
        }

        private static Type ElementType(PropertyInfo property)
        {
            var type = property.PropertyType;
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ICollection<>) ? type.GetGenericArguments()[0] : null;
        }

        /// <summary>
        /// Коллекции owner, в которых может стоять item
        /// </summary>
        private static IEnumerable<PropertyInfo> CollectionsFor(Entity owner, Entity item)
        {
            return Properties(owner.GetType()).Where(x => ElementType(x)?.IsInstanceOfType(item) == true && x.GetValue(owner) != null);
        }

        private static Type CollectionType(PropertyInfo property)
        {
            return typeof(ICollection<>).MakeGenericType(ElementType(property));
        }

        private class CollectionState
        {
            public IEnumerable Collection { get; set; }
            public List<object> Items { get; set; }
        }
    }

    public interface IAbstractGetIdDAO<T>
    {
        T GetById(long id);
    }

    public interface IAbstractDAO<T> : IAbstractGetIdDAO<T>
    {
        void Save(T item);
        void Delete(T item);
    }

    public interface IAbstractGetAllDAO
    {
        IList GetAll(BaseQueryParam param, SortingValue sorting);
    }

    /// <summary>
    /// Общий DAO над единицей работы
    /// </summary>
    public class AbstractDAO<T> : IAbstractDAO<T>, IAbstractGetAllDAO where T : Entity
    {
        protected readonly UnitOfWorkBase uow;

        public AbstractDAO(UnitOfWorkBase uow)
        {
            this.uow = uow;
        }

        public T GetById(long id)
        {
            return uow.GetById<T>(id);
        }

        public void Save(T item)
        {
            uow.Save(item);
        }

        public void Delete(T item)
        {
            uow.Delete(item);
        }

        /// <summary>
        /// Строки списка; представления строят их из хранимых сущностей
        /// </summary>
        protected virtual IEnumerable<object> Rows()
        {
            return uow.Items<T>();
        }

        /// <summary>
        /// Строки инспекции param.inspectorate_Id (если задана), упорядоченные по sorting
        /// </summary>
        public IList GetAll(BaseQueryParam param, SortingValue sorting)
        {
            var rows = Rows();
            if (param?.inspectorate_Id != null)
            {
                rows = rows.Where(x => Equals(x.GetType().GetProperty("Inspectorate_Id")?.GetValue(x), param.inspectorate_Id));
            }
            if (sorting != null)
            {
                Func<object, object> key = x => x.GetType().GetProperty(sorting.Field).GetValue(x);
                rows = sorting.OrderType == OrderType.Descending
                    ? rows.OrderByDescending(key, Comparer<object>.Default)
                    : rows.OrderBy(key, Comparer<object>.Default);
            }
            return rows.ToList();
        }
    }

    /// <summary>
    /// Текущий пользователь: свой у каждого потока выполнения (запроса)
    /// </summary>
    public static class Current
    {
        private static readonly AsyncLocal<Inspector> _inspector = new AsyncLocal<Inspector>();

        public static Inspector Inspector
        {
            get { return _inspector.Value; }
            set { _inspector.Value = value; }
        }
    }
}
