/*
 * Checks inspectorate rights for an admonishment violation by passing its parent admonishment to
 * BaseValidateRightItem, returning that call's result and itemInspectorate_Id unchanged. An object
 * of another type, or a violation without a loaded AdministrativeAdmonishment, throws instead of
 * returning false. GetErrorMessage returns a fixed message text.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.Interface;
using IS.DaldeNia.Platform.BLL.Validate;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System;

namespace IS.DaldeNia.BLL.AdministrativeViolation.CheckRightItem
{
    public class AdmonishmentObjectViolationValidateRightItem : ICheckRightItem
    {
        //Проверка по Инспекторату CRUD
        public bool CheckInspectorateCRUDRights<T>(Inspector inspector, T item, out Nullable<long> itemInspectorate_Id)
        {
            AdmonishmentObjectViolation observeObject = item as AdmonishmentObjectViolation;
            // The null-conditional read lets this line run before the type check, so an object of
            // the wrong type reaches the first throw below rather than failing here.
            AdministrativeAdmonishment administrativeAdmonishment = observeObject?.AdministrativeAdmonishment;
     
            if (observeObject == null)
                throw new Exception("Объект для проверки прав не относится к типу нарушений адм. предупреждений");

            if (administrativeAdmonishment == null)
                throw new Exception("В объекте для проверки отсутствует ссылка на адм. предупреждение");

            return new BaseValidateRightItem().CheckInspectorateCRUDRights(inspector, administrativeAdmonishment, out itemInspectorate_Id);
        }
        
        public string GetErrorMessage()
        {
            return "Редактирование, удаление записей и операций других инспекций запрещено.";
        }
    }   
}
