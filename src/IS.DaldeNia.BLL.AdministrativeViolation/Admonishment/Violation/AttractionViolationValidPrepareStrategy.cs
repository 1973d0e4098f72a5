/*
 * Checks and fills in an admonishment violation record that concerns an attraction. Validate adds
 * one error for each missing required field and then checks that the issue year is in range.
 * Prepare loads the attraction by Attraction_Id through a DAO that is created lazily. It takes
 * Name from the attraction's mark and clears the equipment and car links. Failures in Prepare are
 * added to the result as an error message instead of being thrown. The DAO exists only when the
 * constructor that takes a uow is used.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Enums;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.DAL.Attraction;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Common;
using IS.DaldeNia.Platform.BLL.Infrastructure;
using IS.DaldeNia.Platform.DAL.Common;


namespace IS.DaldeNia.BLL.AdministrativeViolation.Admonishment.Violation
{
    internal class AttractionViolationValidPrepareStrategy : IValidPrepareStrategy
    {
        // ленивые переменные
        readonly Lazy<IAbstractDAO<Core.Data.Attraction>> _lazyAttractionDao;
        

        /// <summary>
        /// ленивая инициализация аттракциона
        /// </summary>
        protected virtual IAbstractDAO<Core.Data.Attraction> _attractionDao { get { return _lazyAttractionDao.Value; } }

        /// <summary>
        /// Если по какой-либо причине конструктор не будет вызван с параметрами (uow), то произойдет ошибка в рантайме
        /// </summary>
        public AttractionViolationValidPrepareStrategy() { }

        public AttractionViolationValidPrepareStrategy(UnitOfWorkBase uow)
        {
            // The DAO factory runs on the first read of _attractionDao, so building the strategy
            // does no data access by itself.
            _lazyAttractionDao = new Lazy<IAbstractDAO<Core.Data.Attraction>>(() => new GetDAOFactory(uow).GetDAO<AttractionDAO, IAbstractDAO<Core.Data.Attraction>>());
        }

        public void Validate(AdmonishmentObjectViolation item, ValidateResult result)
        {
            if (string.IsNullOrWhiteSpace(item.Mark))
            {
                result.AddError("Не заполнены обязательные поля записи: Марка");
            }
            if (!(item.IssueYear.HasValue))
            {
                result.AddError("Не заполнены обязательные поля записи: Год выпуска");
            }
            if (string.IsNullOrWhiteSpace(item.WorkNumber))
            {
                result.AddError("Не заполнены обязательные поля записи: Заводской номер");
            }
            if (string.IsNullOrWhiteSpace(item.RegistrationNumber))
            {
                result.AddError("Не заполнены обязательные поля записи: Регистрационный номер");
            }
            if (string.IsNullOrWhiteSpace(item.InstallationPosition))
            {
                result.AddError("Не заполнены обязательные поля записи: Место установки");
            }
            if (!item.PotentialBiomechanicalRisk_Id.HasValue)
            {
                result.AddError("Не заполнены обязательные поля записи: Степень потенциального биомеханического риска");
            }
            if (string.IsNullOrWhiteSpace(item.InspectorateName))
            {
                result.AddError("Не заполнены обязательные поля записи: Инспекция");
            }
            // A null list and an empty list both count as missing violations.
            if (item.ViolationType == null || item.ViolationType.Count < 1)
            {
                result.AddError("Не заполнены обязательные поля записи: Нарушения");
            }
            // IssueYear is nullable, and comparing null with a number gives false, so a missing
            // year gets only the required-field error above. A value like 1850 adds the
            // lower-bound error.
            if (item.IssueYear < 1900)
            {
                result.AddError("Год выпуска не должен быть меньше 1900");
                return;
            }
            // The upper bound is the current year on the local clock: a value equal to this year
            // passes and next year's value fails.
            if (item.IssueYear > DateTime.Now.Year)
            {
                result.AddError("Год выпуска не должен быть больше текущего");
                return;
            }
        }

        public void Prepare(PrepareItemResult<AdmonishmentObjectViolation> result)
        {
            try
            {
                
                // GetAttraction wraps every failure, so ex.Message below is always the generic
                // "problems getting the attraction" text. The specific reason, such as a missing
                // id, stays in InnerException.
                var at = GetAttraction(result.Item);
                // If AttractionMark is null, the NullReferenceException is caught below and
                // becomes a prepare error too.
                result.Item.Name = at.AttractionMark.Name;
                // Links to the other machinery kinds are cleared so that the record points only at
                // its attraction.
                result.Item.Equipment_Id = null;
                result.Item.Equipment = null;
                result.Item.Car_Id = null;
                result.Item.Car = null;
            }
            catch (Exception ex)
            {
                var errMsg = "Возникли проблемы при подготовке объекта нарушения: " + ex.Message;
                result.AddError(errMsg);
            }
        }

        private Core.Data.Attraction GetAttraction(AdmonishmentObjectViolation jsonItem)
        {
            try
            {
                // Both a null id and 0 are treated as no id.
                if (!jsonItem.Attraction_Id.HasValue || jsonItem.Attraction_Id.Value == 0)
                {
                    throw new Exception("Не указан идентификатор аттракциона");
                }
                var id = jsonItem.Attraction_Id.Value;
                return _attractionDao.GetById(id);
            }
            catch (Exception ex)
            {
                throw new Exception("Возникли проблемы при получении аттракциона", ex);
            }
        }
    }
}
