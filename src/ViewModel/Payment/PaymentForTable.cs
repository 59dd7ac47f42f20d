/*
 * Row wrapper pairing a Payment with edit and read-only flags.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.ViewModel.Payment
{
    public class PaymentForTable
    {
        public PaymentForTable(Platform.Core.Data.Payment item, bool isEdit)
        {
            Model = item;
            IsEdit = isEdit;
        }
        public Platform.Core.Data.Payment Model { get; set; }
        /// <summary>
        /// The constructor does not set this, so it stays false until assigned.
        /// </summary>
        public bool IsReadOnly { get; set; }
        public bool IsEdit { get; set; }
    }
}
