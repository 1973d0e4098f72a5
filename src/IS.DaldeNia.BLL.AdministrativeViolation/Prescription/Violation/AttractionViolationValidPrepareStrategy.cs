/*
 * Validates and prepares a PrescriptionObjectViolation whose object is an attraction. Validate
 * adds one error for each missing required field, plus range errors for the issue year, and
 * collects them all rather than stopping at the first. Prepare loads the referenced attraction,
 * copies its mark name into the item's Name and clears the equipment and car links, so the record
 * keeps only the attraction reference. Any failure during preparation becomes an error on the
 * prepare result instead of escaping.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Enums;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Common;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.DAL.Attraction;
using IS.DaldeNia.DAL.Registration;
using IS.DaldeNia.DAL.Equipment;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Prescription.Violation
{
    internal class AttractionViolationValidPrepareStrategy: IValidPrepareStrategy
    {
        private readonly Lazy<IAbstractDAO<Attraction>> _lazyAttractionDao;
        /// <summary>
        /// The attraction DAO is built on first use only. With the parameterless constructor the
        /// lazy holder stays null, so unless a subclass overrides this property, reading it throws
        /// inside GetAttraction and Prepare records that as an error.
        /// </summary>
        protected virtual IAbstractDAO<Attraction> _attractionDao => _lazyAttractionDao.Value;

        public AttractionViolationValidPrepareStrategy(){ }

        public AttractionViolationValidPrepareStrategy(UnitOfWorkBase uow)
        {
            _lazyAttractionDao = new Lazy<IAbstractDAO<Attraction>>(() => new GetDAOFactory(uow).GetDAO<AttractionDAO, IAbstractDAO<Attraction>>());
        }

        public void Validate(PrescriptionObjectViolation item, ValidateResult result)
        {
            if(string.IsNullOrWhiteSpace(item.Mark)) result.AddError("Не заполнены обязательные поля записи: Марка", MessageType.Error);
            if(!item.IssueYear.HasValue) result.AddError("Не заполнены обязательные поля записи: Год выпуска", MessageType.Error);
            if(string.IsNullOrWhiteSpace(item.WorkNumber)) result.AddError("Не заполнены обязательные поля записи: Заводской номер", MessageType.Error);
            if(string.IsNullOrWhiteSpace(item.RegistrationNumber)) result.AddError("Не заполнены обязательные поля записи: Регистрационный номер", MessageType.Error);
            if(string.IsNullOrWhiteSpace(item.InstallationPosition)) result.AddError("Не заполнены обязательные поля записи: Место установки", MessageType.Error);
            if(!item.PotentialBiomechanicalRisk_Id.HasValue) result.AddError("Не заполнены обязательные поля записи: Степень потенциального биомеханического риска", MessageType.Error);
            if(string.IsNullOrWhiteSpace(item.InspectorateName)) result.AddError("Не заполнены обязательные поля записи: Инспекция", MessageType.Error);
            // A missing list and an empty list both count as no violations given.
            if(item.ViolationType == null || item.ViolationType.Count < 1) result.AddError("Не заполнены обязательные поля записи: Нарушения", MessageType.Error);
            
            // A null IssueYear has already produced the missing-field error above, and these
            // lifted comparisons are false for null, so it is not reported twice. For example,
            // 1899 fails the lower bound, and any year after the current one fails the upper
            // bound.
            if(item.IssueYear < 1900) result.AddError("Год выпуска не должен быть меньше 1900", MessageType.Error);
            if(item.IssueYear > DateTime.Now.Year) result.AddError("Год выпуска не должен быть больше текущего", MessageType.Error);
        }

        public void Prepare(PrepareItemResult<PrescriptionObjectViolation> result)
        {
            try
            {
                var attraction = GetAttraction(result.Item);
                // Name is taken from the attraction's mark and replaces whatever the item held
                // before.
                result.Item.Name = attraction.AttractionMark.Name;
                // Clearing both the ids and the navigation properties for equipment and car leaves
                // only the attraction link on the item.
                result.Item.Equipment_Id = null;
                result.Item.Equipment = null;
                result.Item.Car_Id = null;
                result.Item.Car = null;
            }
            catch(Exception e)
            {
                // GetAttraction wraps its errors, so e.Message here is its outer retrieval
                // message, not the underlying cause.
                var errorMsg = $"Возникли проблемы при подготовке объекта нарушения: {e.Message}";
                result.AddError(errorMsg);
            }
        }

        private Attraction GetAttraction(PrescriptionObjectViolation jsonItem)
        {
            try
            { 
                // Both null and 0 count as no attraction id.
                if(!jsonItem.Attraction_Id.HasValue || jsonItem.Attraction_Id.Value == 0)
                    throw new Exception("Не указан идентификатор аттракциона");
                var id = jsonItem.Attraction_Id.Value;
                return _attractionDao.GetById(id);
            }
            catch(Exception e)
            {
                // Wrapping keeps the original exception as the inner exception, including the
                // missing-id exception thrown just above.
                throw new Exception("Возникли проблемы при получении аттракциона", e);
            }
        }


    }
}
