/*
 * Row of a payment document's breakdown table: service code, name and price, plus the car,
 * inspector and inspectorate data shown beside them. The alias binds Payment to the platform
 * class.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.View
{
    using Payment = IS.DaldeNia.Platform.Core.Data.Payment;

    /// <summary>Строка таблицы расшифровок в форме платежного документа.</summary>
    public partial class PaymentView : DomainObject
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public Payment Payment { get; set; }
        public string Action { get; set; }
        public string GrzCar { get; set; }
        public string MarkName { get; set; }
        public string CarName { get; set; }
        public string InspectorName { get; set; }
        public int InspectorateCode { get; set; }
    }
}
