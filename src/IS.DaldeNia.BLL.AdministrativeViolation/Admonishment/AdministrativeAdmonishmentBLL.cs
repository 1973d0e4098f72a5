/*
 * Prepares administrative admonishments for saving and keeps their violation rows, series and
 * number in step with the request. GetNewItemWithMapping runs the base mapping.
 * UpdateViolationsList then applies the deleted and updated violation lists from the query
 * parameters, using a separate AdmonishmentObjectViolationBLL on the same unit of work. Finally
 * the series and number are copied from the linked admonishment special document. Exceptions in
 * the violation steps become errors on the shared PrepareItemResult instead of being thrown, so
 * callers get one combined result with its errors and questions.
 */
using IS.DaldeNia.BLL.AdministrativeViolation.GetItemForCreateStrategyFactory;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.AdministrativeViolation;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using System.Collections.Generic;
using System.Linq;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Admonishment
{
    public class AdministrativeAdmonishmentBLL : AbstractOperationCRUDBLL<AdministrativeAdmonishment, AdmonishmentQueryParam>
    {
        public AdministrativeAdmonishmentBLL(List<UserRights> userRights, UnitOfWorkBase uow) : base(userRights, uow)
        {
        }

        /// <summary>
        /// Create, update and delete go through the admonishment DAO, lists come from the web view
        /// DAO, and lists are sorted by ascending violation date by default.
        /// </summary>
        public override IAbstractDAO<AdministrativeAdmonishment> GetCRUDDAO()
        {
            return GetDAOFactory().GetDAO<AdminstrativeAdmonishmentDAO, IAbstractDAO<AdministrativeAdmonishment>>();
        }

        protected override IAbstractGetAllDAO GetAllDAO()
        {
            return GetDAOFactory().GetDAO<AdministrativeAdmonishmentViewWebDAO, IAbstractGetAllDAO>();
        }

        protected override SortingValue DefaultSortGetAll()
        {
            return new SortingValue(nameof(AdministrativeAdmonishment.ViolationDate), OrderType.Ascending);
        }

        protected override IGetItemForCreateStrategyFactory<AdministrativeAdmonishment> GetCreateItemStrategyFactory(ICreateParam param)
        {
            return new AdministrativeAdmonishmentItemStrategyFactory(uow, param, CurrentUserInspector, CurrentUserInspectorate);
        }

        protected override PrepareItemResult<AdministrativeAdmonishment> GetNewItemWithMapping(AdministrativeAdmonishment jsonItem, ExecuteType executeType, QueryParamDeserialize queryParamDeserialize)
        {
            PrepareItemResult<AdministrativeAdmonishment> result = base.GetNewItemWithMapping(jsonItem, executeType, queryParamDeserialize);
            // The violation lists are only touched when the base mapping succeeded, but the
            // special document step below runs in both cases.
            if (result.IsSuccessPrepare == true)
            {
                UpdateViolationsList(result, jsonItem, queryParamDeserialize);
            }

            // Finds the first linked special document of the admonishment type. It compares
            // SpecialDocumentType_Id when that key has a value and otherwise the Id of the loaded
            // SpecialDocumentType, so links carrying either the key or the navigation object
            // match.
            var specialDocument = result.Item.OperationSpecialDocument.Where(x => (x.SpecialDocumentType_Id.HasValue ? x.SpecialDocumentType_Id : x.SpecialDocumentType.Id) == PlatformSpecialDocumentTypeConsts.AdministrativeAdmonishment).FirstOrDefault();
            if (specialDocument != null)
            {
                result.Item.AdmonishmentSerie = specialDocument.SpecialDocument.SpecialDocumentBlock.Serie;
                result.Item.AdmonishmentNumber = specialDocument.SpecialDocument.Number;
            }
            else
            {
                // With no such document the series and number are cleared, so dropping the
                // document from the operation also clears them on the admonishment.
                result.Item.AdmonishmentSerie = null;
                result.Item.AdmonishmentNumber = null;
            }
            return result;
        }

        private void UpdateViolationsList(PrepareItemResult<AdministrativeAdmonishment> prepResult, AdministrativeAdmonishment jsonItem, QueryParamDeserialize queryParamDeserialize)
        {
            try
            {
                // The child BLL gets this same uow and both WithoutSave flags, which ties its
                // deletes and saves to the parent's unit of work.
                var violationBll = new Violation.AdmonishmentObjectViolationBLL(_userRights, uow)
                {
                    IsDeleteWithoutSave = true,
                    IsChangeWithoutSave = true
                };

                // A copied list: SaveViolation removes and adds entries on the item's own
                // collection, and looking up in a copy keeps the indexes from TryGetAnalogIndex
                // pointing at the same rows throughout both loops.
                var dbList = prepResult.Item.AdmonishmentObjectViolation.ToList();
                var updateList = queryParamDeserialize.GetObject<List<AdmonishmentObjectViolation>>("UpdatedViolations");
                var deleteList = queryParamDeserialize.GetObject<List<AdmonishmentObjectViolation>>("DeletedViolations");

                // A missing UpdatedViolations or DeletedViolations parameter counts as an empty
                // list, so either may be omitted.
                if (updateList == null)
                {
                    updateList = new List<AdmonishmentObjectViolation>();
                }
                if (deleteList == null)
                {
                    deleteList = new List<AdmonishmentObjectViolation>();
                }
                if (!prepResult.IsSuccessPrepare)
                {
                    return;
                }
                // Deletes run before updates. A deleted entry with no match in the stored rows
                // (index -1) is ignored, and a matched row is deleted by its stored Id.
                foreach (var item in deleteList)
                {
                    int index = AdmonishmentObjectViolationViewWebDAO.TryGetAnalogIndex(dbList, item);
                    if (index > -1)
                    {                        
                        violationBll.DeleteItem(dbList[index].Id, new BaseParamValidate(), new QueryParamDeserialize(""));
                    }
                }
                foreach (var item in updateList)
                {
                    int index = AdmonishmentObjectViolationViewWebDAO.TryGetAnalogIndex(dbList, item);
                    // A matched row keeps its stored state, takes only ViolationType from the
                    // request and is saved with ToSave. An unmatched entry is treated as new and
                    // saved with ToAdd.
                    if (index > -1)
                    {
                        AdmonishmentObjectViolation update = dbList[index];
                        update.ViolationType = item.ViolationType;
                        SaveViolation(prepResult, ExecuteType.ToSave, update, violationBll, queryParamDeserialize);
                    }
                    else
                    {
                        SaveViolation(prepResult, ExecuteType.ToAdd, item, violationBll, queryParamDeserialize);
                    }
                }
            }
            catch (System.Exception)
            {
                // Any exception here stops the remaining deletes and updates and is reported as
                // one generic error on the result.
                string errorMessage = "Возникли непредвиденные проблемы при подготовке объекта";
                prepResult.AddError(errorMessage);
            }

        }

        private void SaveViolation(PrepareItemResult<AdministrativeAdmonishment> result, ExecuteType executeType, AdmonishmentObjectViolation item, Violation.AdmonishmentObjectViolationBLL violationBll, QueryParamDeserialize queryParamDeserialize)
        {
            try
            {               
                // The child is linked to the admonishment being prepared through both the
                // navigation property and its Id before the save.
                item.AdministrativeAdmonishment = result.Item;
                item.AdministrativeAdmonishment_Id = result.Item.Id;
                var saveResult = violationBll.SaveWithPrepareItem(item, executeType, queryParamDeserialize, new BaseParamValidate());
                // On success the submitted object is removed from the admonishment's collection,
                // and the object returned by the child save is added in its place.
                if (saveResult.IsSaved)
                {
                    result.Item.AdmonishmentObjectViolation.Remove(item);
                    result.Item.AdmonishmentObjectViolation.Add((AdmonishmentObjectViolation)saveResult.Item);
                }
                else
                {
                    result.AddError(saveResult.Message);
                }
                // Questions from the child save are merged whether or not the save succeeded.
                result.QuestionsRange(saveResult.Questions);
            }
            catch (System.Exception)
            {
                string errorMessage = "Возникли проблемы при сохранении объекта нарушения";
                result.AddError(errorMessage);
            }
        }
    }
}
