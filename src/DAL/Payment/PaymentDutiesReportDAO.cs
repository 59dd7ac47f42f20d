using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using IS.DaldeNia.Core.Data.Domain.Reports.PaymentReports;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Payment
{
    /// <summary>Журнал поступивших спецсборов и госпошлины (функция reportpaymentduties).</summary>
    public partial class PaymentDutiesReportDAO
    {
        public UnitOfWork _unitOfWork;

        public PaymentDutiesReportDAO(UnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        /// <summary>Документы отдела (всех при null) с датой платежа в периоде (граница null — без ограничения) и кодом ОКТМО (любым при null).</summary>
        public List<ReportPaymentDutiesView> GetReport(long? inspectorateId, DateTime? begin, DateTime? end, string okatoCode) =>
            _unitOfWork.Connection.Query<ReportPaymentDutiesView>("select * from reportpaymentduties(@inspectorateId, @begin::date, @end::date, @okatoCode)",
                new { inspectorateId, begin, end, okatoCode }).ToList();
    }
}
