/*
 * Selection dialog listing one person's payments that still have money left, with a command to
 * import payments from GIS GMP. The constructor gives the DAO the caller's UnitOfWork before the
 * first load. That unit of work is reused by each PaymentDocumentDAO created during refresh and is
 * passed on to the GIS GMP form. A refresh keeps rows with positive Residue and KnownOrUnknown
 * true, recomputes each Residue from the underlying document, and drops rows that end at zero or
 * below.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;
using IS.DaldeNia.UI.Payment.Views;
using IS.DaldeNia.Platform.Core.Data.Enum;

namespace IS.DaldeNia.ViewModel.Payment
{
    public class PaymentDocumentDataSelectViewModel : AbstractDataViewModel<PersonPaymentView, PaymentDocumentViewDAO, IPaymentSelectDataView>
    {
        private long _personNumber;

        /// <summary>
        /// Returns the view's current row, or null when none is current; a row of another type
        /// triggers the trace assertion.
        /// </summary>
        private PersonPaymentView SelectedPayment
        {
            get
            {
                if (DataCollection.CurrentItem != null)
                {
                    PersonPaymentView view = DataCollection.CurrentItem as PersonPaymentView;
                    Trace.Assert(view != null, "Объект коллекции имеет неверный тип.");
                    return view;
                }
                else
                    return null;
            }
        }

        public PaymentDocumentDataSelectViewModel(IPaymentSelectDataView view, long personNumber, object context)
            : base(view)
        {
            _personNumber = personNumber;
            // The context must be a UnitOfWork or the cast throws; it is assigned before
            // RefreshCollection so the first query already runs in it.
            this.Client._unitOfWork = (UnitOfWork)context;
            this.RefreshCollection(null);
        }

        protected override void RefreshCollectionById(DomainObject item)
        {
            if (item != null)
            {
                // Only the row with this id is reloaded; a null item is ignored and neither parent
                // nor listeners are notified.
                CollectionHelper.RefreshItem(DataCollection, Client.GetById(item.Id));
                OnRefreshParent();
                OnCollectionRefreshed();
            }
        }

        protected override void RefreshCollection(PersonPaymentView item)
        {
            CollectionHelper.Refresh(DataCollection, Client.GetAllPaymentByPersonNumber(_personNumber).Where(x => x.Residue > 0 && x.KnownOrUnknown).ToList());
            // The loop runs over a copy because rows are removed from DataCollection inside it;
            // the cast assumes the source is a List of PersonPaymentView.
            foreach (PersonPaymentView c in (DataCollection.SourceCollection as List<PersonPaymentView>).ToList())
            {
                PaymentDocument o = new PaymentDocumentDAO(Client._unitOfWork).GetByView(c);
                // Residue is the document's MoneySum minus the summed Price of its linked
                // payments, or the full MoneySum when there are none; for example 1000 with
                // payments of 300 and 700 gives 0, so the row is removed.
                c.Residue = o.Payment != null ? o.MoneySum.Value - o.Payment.Sum(x => x.Price).Value : o.MoneySum.Value;
                if (c.Residue <= 0)
                    DataCollection.Remove(c);
            }
        }

        protected override void Select()
        {
            base.Select();
        }
        public override void DataGridDoubleClick()
        {
            // A double-click in the grid selects the current row, the same as the Select command.
            this.Select();
        }

        protected override void CreateToolBar()
        {
            BarModel bar = new BarModel();
            Bars.Add(bar);
            bar.Commands.Add(SelectGISGMPPaymentCommand);
        }

        public MyCommand SelectGISGMPPaymentCommand
        {
            get
            {
                // A new command object is built on each read of this property.
                return new MyCommand(SelectGISGMPPayment, UserHasRights<Platform.Core.Data.Payment>("IN"))
                {
                    Caption = "Выбрать платежи из ГИС ГМП",
                    LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/import_32.png"),
                    SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/import_16.png"),
                };
            }
        }

        public void SelectGISGMPPayment()
        {
            // The form receives the person found by number and the shared unit of work; the list
            // is reloaded right after the call so that newly available payments with a residue
            // appear.
            this._view.GISGMPPaymentSelectForm.Execute(DataFormExecuteType.Select, null,
                new object[] { GetDAO<PersonViewDAO>().GetByPersonNumberFromPersonCommon(this._personNumber), Client._unitOfWork });
            RefreshCollection(null);
        }
    }
}
