/*
 * The members take implicit values 0 to 23 in declared order, from PaymentListCancel = 0 to
 * PaymentsComparisonReport = 23. Inserting or reordering members shifts the numbers of every later
 * member.
 */
namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>Вид отчета: задает набор параметров формы отчета.</summary>
    public enum ReportType
    {
        PaymentListCancel, PaymentListPayed, PaymentListClosing, AdvanceFounds, AdvanceFoundsComparison,
        Deduct, DiffZeroByte, DecreasePayment, ByStatus, ReceivePayments,
        Inspectorate, BKUMonth, JGRMonth, Statistics, OperationlConsolidated,
        EconomyClass, EconomyTaxOrg, EconomyTaxKind, EconomyTaxOrgKind,
        KVSRegions, TaxationAnalytical, TaxOrgKind, Operations365, PaymentsComparisonReport
    }
}
