/*
 * Validates and prepares presentment object-violation records. IsValidate adds required-field
 * errors to the base result. ValidateAttraction calls IsValidate first and then adds checks
 * specific to attractions, so one result collects both sets of errors. Each error names the field
 * by its property's Description attribute when there is one, otherwise by the default text passed
 * in. FillAttractionBeforeSave marks an item as an attraction and copies mark data loaded through
 * overridable DAO lookups.
 */
using System;
using System.ComponentModel;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Enums;
using IS.DaldeNia.DAL.Attraction;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Common;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.Param;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace IS.DaldeNia.BLL.AdministrativeViolation
{
    public class PresentmentObjectViolationBLL : BaseBLL<PresentmentObjectViolation>
    {
        public PresentmentObjectViolationBLL(List<UserRights> userRights, Platform.DAL.Common.UnitOfWorkBase uow) : base(userRights, uow)
        {

        }

        public override ValidateResult IsValidate(PresentmentObjectViolation item, BaseParamValidate baseParamValidate)
        {
            var validateResult = base.IsValidate(item, baseParamValidate);

            // Local helper that captures validateResult, so each check below fits on one line.
            void addFieldRequired(string propertyName, string defaultDescription)
            {
                AddFieldRequired(validateResult, propertyName, defaultDescription);
            }

            // A null item gets only the base result, with no field checks.
            if (item is null) { return validateResult; }
            // ViolationType must be a non-null collection with at least one entry; WorkNumber and
            // InspectorateName must contain non-whitespace text.
            if (item.ViolationType == null || item.ViolationType.Count < 1) { addFieldRequired(nameof(PresentmentObjectViolation.ViolationType), "Нарушения"); }
            if (string.IsNullOrWhiteSpace(item.WorkNumber)) { addFieldRequired(nameof(PresentmentObjectViolation.WorkNumber), "Заводской номер"); }
            if (string.IsNullOrWhiteSpace(item.InspectorateName)) { addFieldRequired(nameof(PresentmentObjectViolation.InspectorateName), "Инспекция"); }

            return validateResult;
        }

        public ValidateResult ValidateAttraction(PresentmentObjectViolation item, BaseParamValidate baseParamValidate)
        {
            // Calls IsValidate, not base.IsValidate, so the common checks and the attraction
            // checks both land in this result.
            var validateResult = IsValidate(item, baseParamValidate);

            void addFieldRequired(string propertyName, string defaultDescription)
            {
                AddFieldRequired(validateResult, propertyName, defaultDescription);
            }

            if (item is null) { return validateResult; }
            if (string.IsNullOrWhiteSpace(item.RegistrationNumber)) { addFieldRequired(nameof(PresentmentObjectViolation.RegistrationNumber), "Регистрационный номер"); }
            // IssueYear and PotentialBiomechanicalRisk_Id are nullable and only need some value,
            // so zero passes.
            if (!item.IssueYear.HasValue) { addFieldRequired(nameof(PresentmentObjectViolation.IssueYear), "Год выпуска"); }
            if (string.IsNullOrWhiteSpace(item.InstallationPosition)) { addFieldRequired(nameof(PresentmentObjectViolation.InstallationPosition), "Место установки"); }
            if (!item.PotentialBiomechanicalRisk_Id.HasValue) { addFieldRequired(nameof(PresentmentObjectViolation.PotentialBiomechanicalRisk_Id), "Степень потенциального биомеханического риска"); }

            return validateResult;
        }

        string GetDescription(string propertyName, string defaultDescription = null)
        {
            // Reads the DescriptionAttribute, inherited ones included, from the named property; an
            // unknown property name or a missing attribute falls back to defaultDescription, which
            // may itself be null.
            return (typeof(PresentmentObjectViolation)
                    .GetProperty(propertyName)
                    ?.GetCustomAttributes(typeof(DescriptionAttribute), true)
                    ?.FirstOrDefault() as DescriptionAttribute)?.Description ?? defaultDescription;
        }

        void AddFieldRequired(ValidateResult validateResult, string propertyName, string defaultDescription)
        {
            validateResult.AddError($"Не заполнено поле {GetDescription(propertyName, defaultDescription)}", MessageType.Error);
        }

        public void FillAttractionBeforeSave(PresentmentObjectViolation item, long? attractionMark_Id)
        {
            // Sets the id and also loads the entity for the same enum value.
            item.TypeMachinery_Id = (long)TypeMachineryEnum.Attraction;
            item.TypeMachinery = GetTypeMachineryById((long)TypeMachineryEnum.Attraction);

            // With a mark id, Mark and Name come from the loaded mark; without one, Name gets
            // fixed placeholder text and Mark keeps its current value.
            if (attractionMark_Id.HasValue)
            {
                var mark = GetAttractionMarkById(attractionMark_Id.Value);
                item.Mark = mark.AttractionMarkGroupText;
                item.Name = mark.Name;
            }
            else
            {
                item.Name = "ОТСУТСТВУЕТ";
            }
        }

        /// <summary>
        /// Virtual, so subclasses can replace these lookups.
        /// </summary>
        protected virtual TypeMachinery GetTypeMachineryById(long id)
        {
            return GetDAOFactory().GetDAO<IS.DaldeNia.DAL.AdministrativeViolation.TypeMachineryDAO,
                    Platform.DAL.Common.IAbstractDAO<TypeMachinery>>()
                .GetById(id);
        }

        protected virtual AttractionMark GetAttractionMarkById(long id)
        {
            return GetDAOFactory().GetDAO<AttractionMarkDAO,
                    Platform.DAL.Common.IAbstractDAO<AttractionMark>>()
                .GetById(id);
        }
    }
}
