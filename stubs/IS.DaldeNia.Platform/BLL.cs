// Замена платформы производителя (IS.DaldeNia.Platform), которую получить нельзя: базовые BLL, права и сортировка.
using System;
using System.Collections;
using System.Collections.Generic;
using IS.DaldeNia.Platform.BLL.Common;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.GetItemStrategy;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.BLL.Interface;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.BLL.Validate;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Domain.Common;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.Platform.BLL
{
    /// <summary>
    /// Права пользователя: передаются дальше как есть
    /// </summary>
    public class UserRights
    {
    }

    public enum MessageType
    {
        Error,
        DataIsNull
    }

    public enum OrderType
    {
        Ascending,
        Descending
    }

    public class SortingValue
    {
        public SortingValue(string field, OrderType orderType)
        {
            Field = field;
            OrderType = orderType;
        }

        public string Field { get; }
        public OrderType OrderType { get; }
    }

    public class GetDAOFactory
    {
        private readonly UnitOfWorkBase _uow;

        public GetDAOFactory(UnitOfWorkBase uow)
        {
            _uow = uow;
        }

        public TDao GetDAO<TDao>()
        {
            return (TDao)Activator.CreateInstance(typeof(TDao), _uow);
        }

        public TInterface GetDAO<TDao, TInterface>()
        {
            return (TInterface)(object)GetDAO<TDao>();
        }
    }

    public class BaseBLL<T> : BaseBLL<T, BaseQueryParam> where T : Entity
    {
        public BaseBLL(List<UserRights> userRights, UnitOfWorkBase uow) : base(userRights, uow)
        {
        }
    }

    public class BaseBLL<T, TQueryParam> where T : Entity where TQueryParam : BaseQueryParam, new()
    {
        protected readonly List<UserRights> _userRights;
        protected readonly UnitOfWorkBase uow;

        public BaseBLL(List<UserRights> userRights, UnitOfWorkBase uow)
        {
            _userRights = userRights;
            this.uow = uow;
        }

        protected Inspector CurrentUserInspector => Current.Inspector;

        protected Inspectorate CurrentUserInspectorate => Current.Inspector?.Inspectorate;

        protected GetDAOFactory GetDAOFactory()
        {
            return new GetDAOFactory(uow);
        }

        protected TDao GetDAO<TDao>()
        {
            return GetDAOFactory().GetDAO<TDao>();
        }

        protected virtual IAbstractGetAllDAO GetAllDAO()
        {
            return new AbstractDAO<T>(uow);
        }

        protected virtual SortingValue DefaultSortGetAll()
        {
            return new SortingValue(nameof(Entity.Id), OrderType.Ascending);
        }

        protected virtual BaseQueryParam SetDefaultValuesBaseQueryParamForGetAll(BaseQueryParam param)
        {
            return param;
        }

        /// <summary>
        /// Список: строки DAO списка в инспекции param.inspectorate_Id, по param.sort ("Поле" или "Поле desc") или по умолчанию
        /// </summary>
        public IList GetAll(TQueryParam param)
        {
            var queryParam = SetDefaultValuesBaseQueryParamForGetAll(param ?? new TQueryParam());
            var sort = queryParam.sort?.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var sorting = sort == null || sort.Length == 0
                ? DefaultSortGetAll()
                : new SortingValue(sort[0], sort.Length > 1 && sort[1].Equals("desc", StringComparison.OrdinalIgnoreCase) ? OrderType.Descending : OrderType.Ascending);
            return GetAllDAO().GetAll(queryParam, sorting);
        }

        public virtual ValidateResult IsValidate(T item, BaseParamValidate baseParamValidate)
        {
            return new ValidateResult { IsValidate = true };
        }
    }

    public abstract class AbstractCRUDBLL<T> : AbstractCRUDBLL<T, BaseQueryParam>, IAbstractCRUDBLL<T> where T : Entity, new()
    {
        protected AbstractCRUDBLL(List<UserRights> userRights, UnitOfWorkBase uow) : base(userRights, uow)
        {
        }

        protected AbstractCRUDBLL(List<UserRights> userRights, UnitOfWorkBase uow, ICheckRightItem checkRightItem) : base(userRights, uow, checkRightItem)
        {
        }
    }

    public abstract class AbstractCRUDBLL<T, TQueryParam> : BaseBLL<T, TQueryParam>, IAbstractCRUDBLL<T, TQueryParam>
        where T : Entity, new() where TQueryParam : BaseQueryParam, new()
    {
        private readonly ICheckRightItem _checkRightItem;
        private GetItemStrategyFactory<T> _getItemStrategyFactory;

        protected AbstractCRUDBLL(List<UserRights> userRights, UnitOfWorkBase uow) : this(userRights, uow, new BaseValidateRightItem())
        {
        }

        protected AbstractCRUDBLL(List<UserRights> userRights, UnitOfWorkBase uow, ICheckRightItem checkRightItem) : base(userRights, uow)
        {
            _checkRightItem = checkRightItem;
        }

        /// <summary>
        /// Сохранение без фиксации единицы работы (её фиксирует вызывающий)
        /// </summary>
        public bool IsChangeWithoutSave { get; set; }

        /// <summary>
        /// Удаление без фиксации единицы работы (её фиксирует вызывающий)
        /// </summary>
        public bool IsDeleteWithoutSave { get; set; }

        public abstract IAbstractDAO<T> GetCRUDDAO();

        protected GetItemStrategyFactory<T> GetItemStrategyFactory()
        {
            return _getItemStrategyFactory ??= new GetItemStrategyFactory<T>(GetCRUDDAO(), uow);
        }

        protected virtual IGetItemForCreateStrategyFactory<T> GetCreateItemStrategyFactory(ICreateParam param)
        {
            return new GetItemForCreateStrategyFactory<T>(uow, param, CurrentUserInspector, CurrentUserInspectorate);
        }

        public T GetItemForCreate(ICreateParam param)
        {
            return GetCreateItemStrategyFactory(param).GetStrategy().Get();
        }

        protected virtual PrepareItemResult<T> GetNewItemWithMapping(T jsonItem, ExecuteType executeType, QueryParamDeserialize queryParamDeserialize)
        {
            var result = new PrepareItemResult<T>();
            try
            {
                result.Item = GetItemStrategyFactory().GetStrategy(executeType).GetItem(jsonItem);
            }
            catch (Exception ex)
            {
                result.AddError(ExceptionHelper.GetFullMessage(ex));
            }
            return result;
        }

        public virtual bool CheckRight(T item, ExecuteType executeType)
        {
            return _checkRightItem.CheckInspectorateCRUDRights(CurrentUserInspector, item, out _);
        }

        public ResultSave SaveWithPrepareItem(T item, ExecuteType executeType, QueryParamDeserialize queryParamDeserialize, BaseParamValidate baseParamValidate)
        {
            var resultSave = new ResultSave();
            try
            {
                var prepareResult = GetNewItemWithMapping(item, executeType, queryParamDeserialize);
                resultSave.Questions.AddRange(prepareResult.Questions);
                if (!prepareResult.IsSuccessPrepare)
                {
                    return Refuse(resultSave, prepareResult.Message, IsChangeWithoutSave);
                }
                baseParamValidate.ExecuteType = executeType;
                var validateResult = IsValidate(prepareResult.Item, baseParamValidate);
                if (!validateResult.IsValidate)
                {
                    return Refuse(resultSave, validateResult.Message, IsChangeWithoutSave);
                }
                if (!CheckRight(prepareResult.Item, executeType))
                {
                    return Refuse(resultSave, _checkRightItem.GetErrorMessage(), IsChangeWithoutSave);
                }
                GetCRUDDAO().Save(prepareResult.Item);
                if (!IsChangeWithoutSave)
                {
                    uow.Commit();
                }
                resultSave.IsSaved = true;
                resultSave.Item = prepareResult.Item;
            }
            catch (Exception ex)
            {
                Refuse(resultSave, ExceptionHelper.GetFullMessage(ex), IsChangeWithoutSave);
            }
            return resultSave;
        }

        public ResultSave DeleteItem(long id, BaseParamValidate baseParamValidate, QueryParamDeserialize queryParamDeserialize)
        {
            var resultSave = new ResultSave();
            try
            {
                baseParamValidate.ExecuteType = ExecuteType.ToDelete;
                var prepareResult = GetNewItemWithMapping(GetCRUDDAO().GetById(id), ExecuteType.ToDelete, queryParamDeserialize);
                return DeleteSaveContext(prepareResult, baseParamValidate, resultSave);
            }
            catch (Exception ex)
            {
                return Refuse(resultSave, ExceptionHelper.GetFullMessage(ex), IsDeleteWithoutSave);
            }
        }

        protected virtual ResultSave DeleteSaveContext(PrepareItemResult<T> prepareItemResult, BaseParamValidate baseParamValidate, ResultSave resultSave)
        {
            if (!prepareItemResult.IsSuccessPrepare)
            {
                return Refuse(resultSave, prepareItemResult.Message, IsDeleteWithoutSave);
            }
            if (!CheckRight(prepareItemResult.Item, ExecuteType.ToDelete))
            {
                return Refuse(resultSave, _checkRightItem.GetErrorMessage(), IsDeleteWithoutSave);
            }
            GetCRUDDAO().Delete(prepareItemResult.Item);
            if (!IsDeleteWithoutSave)
            {
                uow.Commit();
            }
            resultSave.IsSaved = true;
            resultSave.Item = prepareItemResult.Item;
            return resultSave;
        }

        private ResultSave Refuse(ResultSave resultSave, string message, bool withoutSave)
        {
            if (!withoutSave)
            {
                uow.Rollback();
            }
            resultSave.SetError(message);
            return resultSave;
        }
    }

    /// <summary>
    /// BLL операций: новой операции проставляется инспекция текущего пользователя
    /// </summary>
    public abstract class AbstractOperationCRUDBLL<T, TQueryParam> : AbstractCRUDBLL<T, TQueryParam>
        where T : Operation, new() where TQueryParam : BaseQueryParam, new()
    {
        protected AbstractOperationCRUDBLL(List<UserRights> userRights, UnitOfWorkBase uow) : base(userRights, uow)
        {
        }

        protected override PrepareItemResult<T> GetNewItemWithMapping(T jsonItem, ExecuteType executeType, QueryParamDeserialize queryParamDeserialize)
        {
            var result = base.GetNewItemWithMapping(jsonItem, executeType, queryParamDeserialize);
            if (result.IsSuccessPrepare && executeType == ExecuteType.ToAdd)
            {
                result.Item.Inspectorate_Id = CurrentUserInspectorate?.Id;
            }
            return result;
        }
    }
}

namespace IS.DaldeNia.Platform.BLL.Interface
{
    public interface IAbstractCRUDBLL<T> : IAbstractCRUDBLL<T, BaseQueryParam> where T : Entity, new()
    {
    }

    public interface IAbstractCRUDBLL<T, TQueryParam> where T : Entity, new() where TQueryParam : BaseQueryParam, new()
    {
        bool IsChangeWithoutSave { get; set; }
        bool IsDeleteWithoutSave { get; set; }
        IList GetAll(TQueryParam param);
        T GetItemForCreate(ICreateParam param);
        ValidateResult IsValidate(T item, BaseParamValidate baseParamValidate);
        bool CheckRight(T item, ExecuteType executeType);
        ResultSave SaveWithPrepareItem(T item, ExecuteType executeType, QueryParamDeserialize queryParamDeserialize, BaseParamValidate baseParamValidate);
        ResultSave DeleteItem(long id, BaseParamValidate baseParamValidate, QueryParamDeserialize queryParamDeserialize);
    }

    /// <summary>
    /// Проверка прав пользователя на запись
    /// </summary>
    public interface ICheckRightItem
    {
        bool CheckInspectorateCRUDRights<T>(Inspector inspector, T item, out long? itemInspectorate_Id);
        string GetErrorMessage();
    }
}

namespace IS.DaldeNia.Platform.BLL.Validate
{
    /// <summary>
    /// Запись своей инспекции (или без инспекции) меняет её пользователь, любую - главная инспекция
    /// </summary>
    public class BaseValidateRightItem : ICheckRightItem
    {
        public virtual bool CheckInspectorateCRUDRights<T>(Inspector inspector, T item, out long? itemInspectorate_Id)
        {
            itemInspectorate_Id = item?.GetType().GetProperty("Inspectorate_Id")?.GetValue(item) as long?;
            return IsMainInspectorate(inspector) || itemInspectorate_Id == null || itemInspectorate_Id == inspector?.Inspectorate?.Id;
        }

        public string GetErrorMessage()
        {
            return "Редактирование, удаление записей и операций других инспекций запрещено.";
        }

        protected static bool IsMainInspectorate(Inspector inspector)
        {
            return inspector?.Inspectorate?.Code == (int)InspectorateCode.MAIN_INSPECTORATE;
        }
    }

    /// <summary>
    /// Запись меняет только главная инспекция
    /// </summary>
    public class OnlyMainInspectorateValidateRightItem : BaseValidateRightItem
    {
        public override bool CheckInspectorateCRUDRights<T>(Inspector inspector, T item, out long? itemInspectorate_Id)
        {
            itemInspectorate_Id = null;
            return IsMainInspectorate(inspector);
        }
    }
}
