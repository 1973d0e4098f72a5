// Замена платформы производителя (IS.DaldeNia.Platform), которую получить нельзя: сущности, операции, перечисления и параметры запросов.
using System;
using System.Collections.Generic;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// Базовая сущность платформы
    /// </summary>
    public class Entity
    {
        public long Id { get; set; }
    }

    /// <summary>
    /// Операция (обращение) с её специальными документами
    /// </summary>
    public class Operation : Entity
    {
        public long? OperationType_Id { get; set; }
        public DateTime OperationDate { get; set; }
        public long? Person_Id { get; set; }
        public long? Inspectorate_Id { get; set; }
        public ICollection<OperationSpecialDocument> OperationSpecialDocument { get; set; } = new HashSet<OperationSpecialDocument>();
    }

    public class OperationSpecialDocument
    {
        public long? SpecialDocumentType_Id { get; set; }
        public SpecialDocumentType SpecialDocumentType { get; set; }
        public SpecialDocument SpecialDocument { get; set; }
    }

    public class SpecialDocumentType : Entity
    {
    }

    public class SpecialDocument
    {
        public string Number { get; set; }
        public SpecialDocumentBlock SpecialDocumentBlock { get; set; }
    }

    public class SpecialDocumentBlock
    {
        public string Serie { get; set; }
    }

    public class Inspector
    {
        public string FullName { get; set; }
        public string Post { get; set; }
        public Inspectorate Inspectorate { get; set; }
    }

    public class Inspectorate : Entity
    {
        public string Name { get; set; }
        public int Code { get; set; }
    }
}

namespace IS.DaldeNia.Platform.Core.Data.Domain.Common
{
    public enum InspectorateCode
    {
        MAIN_INSPECTORATE = 1
    }
}

namespace IS.DaldeNia.Platform.Core.Data.Enum
{
    /// <summary>
    /// Вид действия: добавление, изменение, удаление
    /// </summary>
    public enum ExecuteType
    {
        ToAdd = 1,
        ToSave = 2,
        ToDelete = 3
    }
}

namespace IS.DaldeNia.Platform.Core.Data.Consts
{
    public static class PlatformSpecialDocumentTypeConsts
    {
        public const long Prescription = 1;
        public const long AdministrativeAdmonishment = 2;
    }
}

namespace IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery
{
    public class BaseQueryParam
    {
        public long? inspectorate_Id { get; set; }
        public string sort { get; set; }
    }

    public class RegisterQueryParam : BaseQueryParam
    {
    }
}
