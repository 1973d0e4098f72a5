/*
 * Business-logic contract for administrative violation records of type T: the common CRUD
 * operations plus a report of protocols whose fine can be paid at half, by inspectorate and date
 * range.
 */
using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data.Domain.AdministrativeViolation.Views;
using IS.DaldeNia.Platform.BLL.Interface;

namespace IS.DaldeNia.BLL.AdministrativeViolation.Interface
{
    public interface IAdministrativeViolationBLL<T> : IAbstractCRUDBLL<T>
        where T : Core.Data.AdministrativeViolation, new()
    {
        List<PenaltyReportView> GetHalfSumAdmViolationForReport(long? inspectorate_Id, DateTime beginDate, DateTime endDate);
    }
}
