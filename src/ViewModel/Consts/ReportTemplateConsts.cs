namespace IS.DaldeNia.ViewModel.Consts
{
    /// <summary>PaymentReportManager.RegionalAndPayer.cs names the templates as Consts.ReportTemplateConsts.X from IS.DaldeNia.ViewModel.Payment.</summary>
    public abstract class ReportTemplateConsts : Core.Data.Consts.ReportTemplateConsts { }
}
