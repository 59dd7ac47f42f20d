/*
 * Lists a person's free GIS GMP payments and binds the checked ones to that person.
 * Double-clicking toggles a row's check. The toolbar command collects the checked rows and passes
 * them to Bind, which creates one known payment document per payment in the shared unit of work,
 * validates it and, only if it is valid, sets the payment's person. All changes are saved once at
 * the end; then the result is reported and the list reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.GISGMP;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;

namespace IS.DaldeNia.ViewModel.GISGMP
{
    /// <summary>
    /// Свободные (ни к кому не привязанные) платежи ГИС ГМП с идентификатором плательщика этого лица. Отмеченные
    /// платежи привязываются к нему: каждый становится его известным платежным документом.
    /// </summary>
    public class GISGMPPaymentSelectDataViewModel : AbstractDataViewModel<GISGMPChargeView, GISGMPChargeViewDAO, IDataView<GISGMPChargeView>>
    {
        private readonly PersonView _person;
        private readonly UnitOfWork _unit;

        /// <param name="unit">Контекст вызывающей формы (документы сохраняются в нем) или null — свой.</param>
        public GISGMPPaymentSelectDataViewModel(IDataView<GISGMPChargeView> view, PersonView person, UnitOfWork unit)
            : base(view)
        {
            _person = person;
            // With a caller's unit, Bind saves the new documents together with any other pending
            // changes of that unit. Null falls back to the base class context.
            _unit = unit ?? _context;
        }

        protected override void RefreshCollection(GISGMPChargeView item)
        {
            CollectionHelper.Refresh(DataCollection, Client.GetFreeByPerson(_person.Id), item);
            OnCollectionRefreshed();
        }

        protected override void CreateToolBar()
        {
            var bar = new BarModel();
            bar.Commands.Add(new MyCommand(BindChecked, UserHasRights<GISGMPPayment>("IN")) { Caption = "Привязать отмеченные платежи" });
            bar.Commands.Add(RefreshCommand);
            Bars.Add(bar);
        }

        public override void DataGridDoubleClick()
        {
            if (SelectedItem != null) SelectedItem.IsChecked = !SelectedItem.IsChecked;
            // Refresh redraws the grid so the toggled check shows.
            DataCollection.Refresh();
        }

        private void BindChecked()
        {
            var rows = DataCollection.Cast<GISGMPChargeView>().Where(x => x.IsChecked).ToList();
            // With nothing checked, the user is told and nothing is saved.
            if (rows.Count == 0)
            {
                _view.ShowMessage("Отметьте платежи, которые нужно привязать к плательщику.", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            var errors = Bind(rows);
            // The count is checked rows minus errors: 5 checked with 2 errors reports 3 and lists
            // both errors with a warning icon.
            _view.ShowMessage(string.Format("Привязано платежей: {0}.", rows.Count - errors.Count)
                + (errors.Count > 0 ? Environment.NewLine + string.Join(Environment.NewLine, errors) : ""),
                MessageBoxButton.OK, errors.Count > 0 ? MessageBoxImage.Warning : MessageBoxImage.Information);
            RefreshCollection(null);
        }

        /// <summary>Создает по платежу известный документ плательщика и привязывает платеж; возвращает ошибки непривязанных.</summary>
        public List<string> Bind(IEnumerable<GISGMPChargeView> rows)
        {
            var errors = new List<string>();
            var documents = new KnownPaymentDAO(_unit);
            var payments = new GISGMPPaymentDAO(_unit);
            var kbk = new KbkDAO(_unit);
            var okato = new OkatoDAO(_unit);
            var types = new PaymentDocumentTypeDAO(_unit);
            foreach (var row in rows)
            {
                var payment = payments.GetById(row.Id);
                // A payment that already has a person is skipped without an error.
                if (payment.Person_Id != null) continue;
                var doc = documents.Create();
                // Uses the payment's document number, or its system identifier when there is none.
                doc.Number = payment.DocumentNumber ?? payment.PaymentTypePaymentIdentificationDataTypeSystemIdentifier;
                doc.MoneySum = payment.Amount;
                doc.PaymentDate = payment.PaymentDate;
                doc.PresentationDate = DateTime.Today;
                doc.Purpose = payment.Purpose;
                doc.BankPayment = payment.BankName;
                doc.KBK = payment.KBK;
                // The group comes from the KBK directory and stays null when the code is not
                // found. OKTMO is looked up within the current inspectorate.
                doc.PaymentGroup = kbk.GetKBKOnCode(payment.KBK)?.PaymentGroup;
                doc.OKATO = okato.GetOKATOOnCode(payment.OKTMO, Current.Inspectorate_Id);
                // Uses the type with short name ПП when one exists, otherwise whatever Get
                // returns.
                doc.PaymentDocumentType = types.GetOnShortName("ПП") ?? types.Get();
                doc.Inspectorate_Id = Current.Inspectorate_Id;
                doc.Inspector_Id = Current.Inspector_Id;
                doc.Person_Id = _person.Id;
                doc.GISGMPPaymentId = payment.PaymentTypePaymentIdentificationDataTypeSystemIdentifier;
                var result = documents.Validate(doc);
                if (!result.IsValid)
                {
                    // An invalid document is removed from the unit so the final save does not
                    // write it, and its payment stays free.
                    documents.DeleteFromLocal(doc);
                    errors.Add(string.Format("Платеж № {0} на {1} р. не привязан, не определены: {2}.", doc.Number, payment.Amount,
                        string.Join(", ", result.ValidationErrors.Select(e => e.ErrorMessage))));
                    continue;
                }
                // The payment is bound only after its document has passed validation.
                payment.Person_Id = _person.Id;
            }
            // One save for all rows, so the valid documents and their bound payments are written
            // together.
            _unit.SaveChanges();
            return errors;
        }
    }
}
