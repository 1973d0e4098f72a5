using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Строка реестра адм. предписаний
    /// </summary>
    public class AdministrativePrescriptionView : Entity
    {
        public DateTime OperationDate { get; set; }
        public long? WorkOnline_Id { get; set; }
        public long? Inspectorate_Id { get; set; }
    }

    /// <summary>
    /// Строка реестра представлений
    /// </summary>
    public class PresentmentView : Entity
    {
        public DateTime? ViolationDate { get; set; }
    }
}

namespace IS.DaldeNia.Core.Data.Domain.AdministrativeViolation.Views
{
    /// <summary>
    /// Строка реестра протоколов
    /// </summary>
    public class AdministrativeViolationView : Entity
    {
        public string ProtocolSerieNumber { get; set; }
    }

    /// <summary>
    /// Строка отчёта о протоколах, штраф по которым можно оплатить в половинном размере
    /// </summary>
    public class PenaltyReportView
    {
        public long AdministrativeViolation_Id { get; set; }
        public string ProtocolSerieNumber { get; set; }
        public decimal? Fine { get; set; }
        public decimal? HalfFine { get; set; }
    }
}

namespace IS.DaldeNia.Core.Data.Domain.WorkOnLine.Views
{
    /// <summary>
    /// Строка реестра работы на линии
    /// </summary>
    public class WorkOnLineView : Entity
    {
        public int Number { get; set; }
    }
}
