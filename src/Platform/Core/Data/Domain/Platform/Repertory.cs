using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.Core.Data.Domain.Platform
{
    /// <summary>
    /// Шаблон отчета в базе (таблица repertory): Code — ключ отчета, Data — текст шаблона с полями {Имя}.
    /// Статические экземпляры — ключи отчетов (без текста); Subject — для кого заполнена копия шаблона (часть имени файла).
    /// </summary>
    public partial class Repertory : DomainObject
    {
        public static readonly Repertory ConsolidatedReport_CheckupDiagram = new Repertory { Code = "ConsolidatedReport_CheckupDiagram" };
        public static readonly Repertory FundReportDetail = new Repertory { Code = "FundReportDetail" };
        public static readonly Repertory PolyclinicReportDetail = new Repertory { Code = "PolyclinicReportDetail" };
        public static readonly Repertory ScorerReportDetail = new Repertory { Code = "ScorerReportDetail" };

        public string Code { get; set; }
        public string Data { get; set; }
        [NotMapped] public string Subject { get; set; }

        /// <summary>Копия шаблона для одного плательщика, района и т. п.</summary>
        public Repertory CopyFor(string subject)
        {
            return new Repertory { Code = Code, Data = Data, Subject = subject };
        }
    }
}
