/*
 * Keeps a register of ClaimCheck receipts, shown sorted by Id, and prints the selected receipt
 * into a Word template with either a CODE128 barcode or a QR code. It can also open a CSV export
 * form. The constructor builds a print command group once. CreateToolBar then builds a new bar
 * around it, showing the edit commands only while IsEditing and the export command only for
 * inspectorate code 0. Both print methods read SelectedItem, validate it, open Word through
 * WordHelper, fill each field twice (suffix 1 and suffix 2, one per receipt part), insert the code
 * image and release Word. Any exception releases Word with false and shows the error text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq.Expressions;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Core.Data.Domain.Payment.Views;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;
using IS.DaldeNia.UI.Payment.Infrostructure;
using BarcodeLib;
using MessagingToolkit.QRCode.Codec;
using System.Windows;
using System.Windows.Forms;
using IS.DaldeNia.UI.Payment.WinForms;
using IS.DaldeNia.UI.Common.Helpers;

namespace IS.DaldeNia.UI.Payment.ViewModels
{
    /// <summary>
    /// Модель представления для реестра квитанций по инициативе органа контроля.
    /// </summary>
    class ClaimCheckRegisterViewModel : AbstractRegisterDataViewModel<ClaimCheckView, ClaimCheck, ClaimCheckViewDAO, IDataView<ClaimCheck>>
    {
        /// <summary>
        /// Print submenu built once in the constructor and reused on every toolbar rebuild; only
        /// its child command list changes, and CreateToolBar refills it.
        /// </summary>
        MyGroupCommand PrintGroupCommand;

        /// <summary>
        /// Hands the view to the base register, then prepares the print group and the default sort.
        /// </summary>
        public ClaimCheckRegisterViewModel(IDataView<ClaimCheck> view)
            : base(view)
        {
            // The group itself has no action; it only carries the icons, and its two print entries
            // are added later by CreateToolBar.
            PrintGroupCommand = new MyGroupCommand
            {
                IsEnabled = true,
                LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/printer_32.png"),
                SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/printer_16.png")
            };

            // The lambda turns into the string "Id", so renaming the property keeps the sort in
            // step. Ascending order lists older records first when Id grows with insertion.
            this.DataCollection.SortDescriptions.Add(new SortDescription(this.GetPropertyName<long>(x => x.Id), ListSortDirection.Ascending));
        }
        protected override bool CheckPersonViolations()
        {
            // проверка не выполняется для квитанций
            return true;
        }

        // команды создаются здесь, потому что требуется условное включение
        protected override void CreateToolBar()
        {
            // A new bar is made on each call and appended to Bars, so every call adds one more
            // bar.
            var bar = new BarModel();

            // Add, Delete and Edit appear only in editing mode; Show and the print group are added
            // in both modes.
            if (IsEditing)
            {
                bar.Commands.Add(AddCommand);
                bar.Commands.Add(DeleteCommand);
                bar.Commands.Add(EditCommand);                
            }
            bar.Commands.Add(ShowCommand);
            // PrintGroupCommand is a field that outlives each call, so without this Clear a second
            // rebuild would list the barcode and QR entries twice each.
            PrintGroupCommand.Commands.Clear();
            bar.Commands.Add(PrintGroupCommand);
            // Each property read below creates a fresh MyCommand, so the group always gets new
            // command objects after the Clear.
            PrintGroupCommand.Commands.Add(PrintBarKodeKVCommand);
            PrintGroupCommand.Commands.Add(PrintQRCodeKVCommand);
            
            // Выгрузка данных о квитанциях в формат csv только для инспекции с кодом 0.
            if (Current.Inspectorate.Code == 0)
            {
                bar.Commands.Add(ExportCSVCommand);
            }

            Bars.Add(bar);
        }

        /// <summary>
        /// Returns a new command on every read, bound to PrintBarKodeKV; nothing is cached.
        /// </summary>
        private MyCommand PrintBarKodeKVCommand
        {
            get { return new MyCommand(PrintBarKodeKV) { Caption = "Печать квитанции со штрихкодом" }; }
        }

        /// <summary>
        /// Returns a new command on every read, bound to PrintQRCodeKV.
        /// </summary>
        private MyCommand PrintQRCodeKVCommand
        {
            get { return new MyCommand(PrintQRCodeKV) { Caption = "Печать квитанции с QR-кодом" }; }
        }

        /// <summary>
        /// Печать квитанции со штрихкодом
        /// </summary>
        private void PrintBarKodeKV()
        {
            // Template type "2" is rejected before the selection is even checked, and Word is
            // never opened in that case.
            if (ClientOptionManager.TemplatesType == "2")
            {
                MdiManager.ShowMessage(PrintTypeConsts.UnsupportedOpenOffice, "Внимание!", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // With no selected row there is nothing to print, so the method stops before touching
            // Word.
            if (SelectedItem == null)
            {
                MdiManager.ShowMessage("Выберите квитанцию для печати.");
                return;
            }

            // Declared outside the try so the catch can hand whatever Word instance was opened to
            // ReleaseWord.
            dynamic app = null;
            try
            {
                // POBank is later fed to int.Parse for the barcode, so null, blank and "0" are
                // refused here. This return happens before OpenWorkbook, so no Word instance is
                // left open.
                if (SelectedItem.POBank == null || SelectedItem.POBank == "0" || string.IsNullOrWhiteSpace(SelectedItem.POBank))
                {
                    MdiManager.ShowMessage("Не заполнено значение ПО Банка.");
                    return;
                }

                // Word is opened here and released at the end of a successful fill, or in the
                // catch below without the unfinished document. The template fields are filled by
                // name, first for part 1 and then for part 2.
                app = WordHelper.OpenWorkbook();
                dynamic doc = null;

                // загрузка шаблона
                doc = WordHelper.GetDoc(PrintTypeConsts.PrintReceiptKVBarCode, ref app);
                if (ClientOptionManager.TemplatesType == "2" && doc == null) return;

                // заполнение деталей

                // контракт
                if (SelectedItem.ContractDate != null)
                   WordHelper.SetTemplate(doc, app, "CONTRACT_DATA1", SelectedItem.ContractDate.Value.ToShortDateString());
                else
                    WordHelper.SetTemplate(doc, app, "CONTRACT_DATA1", "");

                    // ГИАЦ
                    WordHelper.SetTemplate(doc, app, "INSPECTORATE_LONG1", Current.Inspectorate.LongPrintName.Trim());
                    //ИНН ГИАЦ
                    WordHelper.SetTemplate(doc, app, "INN1", SelectedItem.INN.Trim());
                    // ККП
                    WordHelper.SetTemplate(doc, app, "KPP1", SelectedItem.KPP.Trim());
                    //ОКТМО
                    WordHelper.SetTemplate(doc, app, "OKTMO1", SelectedItem.OKTMO.Trim());
                    // Счет
                    WordHelper.SetTemplate(doc, app, "ACCAUNT1", SelectedItem.AccauntRecipient.Trim());
                    // Банк получатель
                    WordHelper.SetTemplate(doc, app, "BANC_NAME1", SelectedItem.BankName.Trim());
                    //БИК 
                    WordHelper.SetTemplate(doc, app, "BIK1", SelectedItem.BIK.Trim());

                    //Плательщик
                    if (SelectedItem.PersonName != null)
                        WordHelper.SetTemplate(doc, app, "FIO1", SelectedItem.PersonName.Trim());
                    else
                        WordHelper.SetTemplate(doc, app, "FIO1", "");
                    // Адрес                         
                    if (SelectedItem.PersonAdres != null)
                            WordHelper.SetTemplate(doc, app, "ADRES1", SelectedItem.PersonAdres.Trim());
                        else
                            WordHelper.SetTemplate(doc, app, "ADRES1", "");
                    //Платеж
                    if (SelectedItem.PaymentGroup != null)
                        WordHelper.SetTemplate(doc, app, "PAYMENT_GROUP1", SelectedItem.PaymentGroup.Trim());
                    else
                        WordHelper.SetTemplate(doc, app, "PAYMENT_GROUP1", "");
                    // УИН
                    WordHelper.SetTemplate(doc, app, "UNIC_NUMBER_KV1", SelectedItem.UniqueNumberKV.Trim());
                    //КБК
                    WordHelper.SetTemplate(doc, app, "KBK1", SelectedItem.KBK.Trim());
                    //Сумма
                    WordHelper.SetTemplate(doc, app, "SUMMA1", SelectedItem.Summa.ToString());
                    // короткий УИН за квитанции
                    WordHelper.SetTemplate(doc, app, "UIN1", SelectedItem.PersonUin.Trim());

                    //Номер контракта
                    if (SelectedItem.ContractNumber != null)
                        WordHelper.SetTemplate(doc, app, "CONTRACT_NUMBER1", SelectedItem.ContractNumber.Trim());
                    else
                        WordHelper.SetTemplate(doc, app, "CONTRACT_NUMBER1", "");

                    //Контроль № {Всегда уникалный номер - устанавливается регионами самостоятельно УИ)
                    WordHelper.SetTemplate(doc, app, "UNIC_NUMBER_KV1", SelectedItem.UniqueNumberKV.Trim());

                    //Сведения о тех регионах, где контроля не существует. Отображается в поле регион ("Подразделение государственного надзора за техническим состоянием самоходных машин и других видов техники")
                    WordHelper.SetTemplate(doc, app, "REGION_NAME1", Current.Region.Name.Trim());

                    //Дата и время формирования квитанци укакзываем точно
                    WordHelper.SetTemplate(doc, app, "DATETIME_NOW1", DateTime.Now.ToShortDateString());

                    // вторая часть квитанции

                    // контракт
                    if (SelectedItem.ContractDate != null)
                        WordHelper.SetTemplate(doc, app, "CONTRACT_DATA2", SelectedItem.ContractDate.Value.ToShortDateString());
                    else
                        WordHelper.SetTemplate(doc, app, "CONTRACT_DATA2", "");

                    // ГИАЦ
                    WordHelper.SetTemplate(doc, app, "INSPECTORATE_LONG2", Current.Inspectorate.LongPrintName.Trim());
                    //ИНН ГИАЦ
                    WordHelper.SetTemplate(doc, app, "INN2", SelectedItem.INN.Trim());
                    // ККП
                    WordHelper.SetTemplate(doc, app, "KPP2", SelectedItem.KPP.Trim());
                    //ОКТМО
                    WordHelper.SetTemplate(doc, app, "OKTMO2", SelectedItem.OKTMO.Trim());
                    // Счет
                    WordHelper.SetTemplate(doc, app, "ACCAUNT2", SelectedItem.AccauntRecipient.Trim());
                    // Банк получатель
                    WordHelper.SetTemplate(doc, app, "BANC_NAME2", SelectedItem.BankName.Trim());
                    //БИК 
                    WordHelper.SetTemplate(doc, app, "BIK2", SelectedItem.BIK.Trim());

                    //Плательщик
                    if (SelectedItem.PersonName != null)
                        WordHelper.SetTemplate(doc, app, "FIO2", SelectedItem.PersonName.Trim());
                    else
                        WordHelper.SetTemplate(doc, app, "FIO2", "");
                    // Адрес                         
                    if (SelectedItem.PersonAdres != null)
                        WordHelper.SetTemplate(doc, app, "ADRES2", SelectedItem.PersonAdres.Trim());
                    else
                        WordHelper.SetTemplate(doc, app, "ADRES2", "");
                    //Платеж
                    if (SelectedItem.PaymentGroup != null)
                        WordHelper.SetTemplate(doc, app, "PAYMENT_GROUP2", SelectedItem.PaymentGroup.Trim());
                    else
                        WordHelper.SetTemplate(doc, app, "PAYMENT_GROUP2", "");
                    // УИН
                    WordHelper.SetTemplate(doc, app, "UNIC_NUMBER_KV2", SelectedItem.UniqueNumberKV.Trim());
                    //КБК
                    WordHelper.SetTemplate(doc, app, "KBK2", SelectedItem.KBK.Trim());
                    //Сумма
                    WordHelper.SetTemplate(doc, app, "SUMMA2", SelectedItem.Summa.ToString());
                    // короткий УИН за квитанции
                    WordHelper.SetTemplate(doc, app, "UIN2", SelectedItem.PersonUin.Trim());

                    //Номер контракта
                    if (SelectedItem.ContractNumber != null)
                        WordHelper.SetTemplate(doc, app, "CONTRACT_NUMBER2", SelectedItem.ContractNumber.Trim());
                    else
                        WordHelper.SetTemplate(doc, app, "CONTRACT_NUMBER2", "");

                    //Контроль № {Всегда уникалный номер - устанавливается регионами самостоятельно УИ)
                    WordHelper.SetTemplate(doc, app, "UNIC_NUMBER_KV2", SelectedItem.UniqueNumberKV.Trim());

                    //Сведения о тех регионах, где контроля не существует. Отображается в поле регион ("Подразделение государственного надзора за техническим состоянием самоходных машин и других видов техники")
                    WordHelper.SetTemplate(doc, app, "REGION_NAME2", Current.Region.Name.Trim());

                    //Дата и время формирования квитанци укакзываем точно
                    WordHelper.SetTemplate(doc, app, "DATETIME_NOW2", DateTime.Now.ToShortDateString());

                    //  барккод
                    string barCodeNumber = BarCodeGenerator.GenerateBarKodeNumber(
                        Convert.ToDouble(SelectedItem.Summa) * 100
                          , Convert.ToInt64(SelectedItem.PaymentNumber)
                          , SelectedItem.KBK.Trim().PadLeft(20, '0')
                          , SelectedItem.OKTMO.Trim().PadLeft(11,'0')
                          , SelectedItem.RayonNumber.Trim()
                          , int.Parse(SelectedItem.POBank));

                    // The barcode digits are built from the receipt: the sum is converted to
                    // double and multiplied by 100, KBK is left-padded with zeros to 20 characters
                    // and OKTMO to 11 (for example "45301" becomes "00000045301"), and POBank is
                    // parsed as an int, so "012" becomes 12. A non-numeric POBank throws and lands
                    // in the catch. The digits are then drawn as a CODE128 image 750 by 140 and
                    // placed in the BAR_COD field.
                    WordHelper.SetTemplate(doc, app, "BAR_COD", BarCodeGenerator.GenerateBarCodeImage(barCodeNumber, TYPE.CODE128, 750, 140));
                    // The same digit string is also written as text, so the number can be read
                    // when the bars cannot be scanned.
                    WordHelper.SetTemplate(doc, app, "BAR_CODE_LABEL", barCodeNumber);

                // Reached only after every field and the barcode were set; this is the one call
                // that keeps the filled document.
                WordHelper.ReleaseWord(app);
            }
            catch (Exception ex)
            {
                // Any failure from template loading, field filling, parsing or barcode drawing
                // comes here; the unfinished document is not kept.
                WordHelper.ReleaseWord(app, false);
                MdiManager.ShowMessage("Ошибка печати." + ex.Message);
            }
        }

        /// <summary>
        /// Prints the selected receipt with a QR code. It checks more fields than the barcode
        /// version, because they feed the QR payload, and it fills the same named fields from the
        /// PrintReceiptKVQRCode template. It then builds a pipe-separated Key=Value payment string
        /// and encodes it as a QR image in the "QRCode" field.
        /// </summary>
        private void PrintQRCodeKV()
        {
            // Multiplier for the Sum entry, which carries the amount in kopecks: 1500.50 becomes
            // 150050.
            int kopecksPerRuble = 100;

            // Same early refusal of template type "2" as in the barcode print, before any
            // selection or Word work.
            if (ClientOptionManager.TemplatesType == "2")
            {
                MdiManager.ShowMessage(PrintTypeConsts.UnsupportedOpenOffice, "Внимание!", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (SelectedItem == null)
            {
                MdiManager.ShowMessage("Выберите квитанцию для печати.");
                return;
            }

            dynamic app = null;
            try
            {
                // These checks all run before OpenWorkbook, so a refused receipt never starts
                // Word. They stop at the first missing value, so the user sees one message per
                // attempt.
                if (SelectedItem.POBank == null || SelectedItem.POBank == "0" || string.IsNullOrWhiteSpace(SelectedItem.POBank))
                {
                    MdiManager.ShowMessage("Не заполнено значение ПО Банка.");
                    return;
                }
                // CorrespAcc must be filled here even though the region 52 payload below writes a
                // fixed CorrespAcc=0 instead of it.
                if (string.IsNullOrWhiteSpace(SelectedItem.CorrespAcc))
                {
                    MdiManager.ShowMessage("Заполните счет банка получателя");
                    return;
                }
                if (string.IsNullOrWhiteSpace(SelectedItem.AccauntRecipient))
                {
                    MdiManager.ShowMessage("Заполните счет получателя платежа");
                    return;
                }
                if (string.IsNullOrWhiteSpace(SelectedItem.BankName))
                {
                    MdiManager.ShowMessage("Заполните наименование банка получателя платежа");
                    return;
                }
                if (string.IsNullOrWhiteSpace(SelectedItem.BIK))
                {
                    MdiManager.ShowMessage("Заполните БИК");
                    return;
                }
                // Summa is nullable; after this check the null branch of the Sum entry below
                // cannot be taken.
                if (SelectedItem.Summa == null)
                {
                    MdiManager.ShowMessage("Заполните сумму платежа");
                    return;
                }
                if (string.IsNullOrWhiteSpace(SelectedItem.KBK))
                {
                    MdiManager.ShowMessage("Заполните КБК");
                    return;
                }
                if (string.IsNullOrWhiteSpace(SelectedItem.INN))
                {
                    MdiManager.ShowMessage("Заполните ИНН получателя платежа");
                    return;
                }
                if (string.IsNullOrWhiteSpace(SelectedItem.KPP))
                {
                    MdiManager.ShowMessage("Заполните КПП получателя платежа");
                    return;
                }


                // Word is opened only after every precondition has passed.
                app = WordHelper.OpenWorkbook();
                dynamic doc = null;

                // загрузка шаблона
                doc = WordHelper.GetDoc(PrintTypeConsts.PrintReceiptKVQRCode, ref app);
                if (ClientOptionManager.TemplatesType == "2" && doc == null) return;  

                // контракт
                if (SelectedItem.ContractDate != null)
                    WordHelper.SetTemplate(doc, app, "CONTRACT_DATA1", SelectedItem.ContractDate.Value.ToShortDateString());
                else
                    WordHelper.SetTemplate(doc, app, "CONTRACT_DATA1", "");

                    // ГИАЦ
                    WordHelper.SetTemplate(doc, app, "INSPECTORATE_LONG1", Current.Inspectorate.LongPrintName.Trim());
                    //ИНН ГИАЦ
                    WordHelper.SetTemplate(doc, app, "INN1", SelectedItem.INN.Trim());
                    // ККП
                    WordHelper.SetTemplate(doc, app, "KPP1", SelectedItem.KPP.Trim());
                    //ОКТМО
                    WordHelper.SetTemplate(doc, app, "OKTMO1", SelectedItem.OKTMO.Trim());
                    // Счет
                    WordHelper.SetTemplate(doc, app, "ACCAUNT1", SelectedItem.AccauntRecipient.Trim());
                    // Банк получатель
                    WordHelper.SetTemplate(doc, app, "BANC_NAME1", SelectedItem.BankName.Trim());
                    //БИК 
                    WordHelper.SetTemplate(doc, app, "BIK1", SelectedItem.BIK.Trim());
                    //Плательщик
                    if (SelectedItem.PersonName != null)
                        WordHelper.SetTemplate(doc, app, "FIO1", SelectedItem.PersonName.Trim());
                    else
                        WordHelper.SetTemplate(doc, app, "FIO1", "");
                    // Адрес                         
                    if (SelectedItem.PersonAdres != null)
                        WordHelper.SetTemplate(doc, app, "ADRES1", SelectedItem.PersonAdres.Trim());
                    else
                        WordHelper.SetTemplate(doc, app, "ADRES1", "");
                    //Платеж
                    if (SelectedItem.PaymentGroup != null)
                        WordHelper.SetTemplate(doc, app, "PAYMENT_GROUP1", SelectedItem.PaymentGroup.Trim());
                    else
                        WordHelper.SetTemplate(doc, app, "PAYMENT_GROUP1", "");
                    // УИН
                    WordHelper.SetTemplate(doc, app, "UNIC_NUMBER_KV1", SelectedItem.UniqueNumberKV.Trim());
                    //КБК
                    WordHelper.SetTemplate(doc, app, "KBK1", SelectedItem.KBK.Trim());
                    //Сумма
                    WordHelper.SetTemplate(doc, app, "SUMMA1", SelectedItem.Summa.ToString());
                    // короткий УИН за квитанции
                    WordHelper.SetTemplate(doc, app, "UIN1", SelectedItem.PersonUin.Trim());

                    //Номер контракта
                    if (SelectedItem.ContractNumber != null)
                        WordHelper.SetTemplate(doc, app, "CONTRACT_NUMBER1", SelectedItem.ContractNumber.Trim());
                    else
                        WordHelper.SetTemplate(doc, app, "CONTRACT_NUMBER1", "");

                    //Контроль № {Всегда уникалный номер - устанавливается регионами самостоятельно УИ)
                    WordHelper.SetTemplate(doc, app, "UNIC_NUMBER_KV1", SelectedItem.UniqueNumberKV.Trim());

                    //Сведения о тех регионах, где контроля не существует. Отображается в поле регион ("Подразделение государственного надзора за техническим состоянием самоходных машин и других видов техники")
                    WordHelper.SetTemplate(doc, app, "REGION_NAME1", Current.Region.Name.Trim());

                    //Дата и время формирования квитанци укакзываем точно
                    WordHelper.SetTemplate(doc, app, "DATETIME_NOW1", DateTime.Now.ToShortDateString());

                    // вторая часть квитанции

                    // контракт
                    if (SelectedItem.ContractDate != null)
                        WordHelper.SetTemplate(doc, app, "CONTRACT_DATA2", SelectedItem.ContractDate.Value.ToShortDateString());
                    else
                        WordHelper.SetTemplate(doc, app, "CONTRACT_DATA2", "");

                    // ГИАЦ
                    WordHelper.SetTemplate(doc, app, "INSPECTORATE_LONG2", Current.Inspectorate.LongPrintName.Trim());
                    //ИНН ГИАЦ
                    WordHelper.SetTemplate(doc, app, "INN2", SelectedItem.INN.Trim());
                    // ККП
                    WordHelper.SetTemplate(doc, app, "KPP2", SelectedItem.KPP.Trim());
                    //ОКТМО
                    WordHelper.SetTemplate(doc, app, "OKTMO2", SelectedItem.OKTMO.Trim());
                    // Счет
                    WordHelper.SetTemplate(doc, app, "ACCAUNT2", SelectedItem.AccauntRecipient.Trim());
                    // Банк получатель
                    WordHelper.SetTemplate(doc, app, "BANC_NAME2", SelectedItem.BankName.Trim());
                    //БИК 
                    WordHelper.SetTemplate(doc, app, "BIK2", SelectedItem.BIK.Trim());
                    //Плательщик
                    if (SelectedItem.PersonName != null)
                        WordHelper.SetTemplate(doc, app, "FIO2", SelectedItem.PersonName.Trim());
                    else
                        WordHelper.SetTemplate(doc, app, "FIO2", "");
                    // Адрес                         
                    if (SelectedItem.PersonAdres != null)
                        WordHelper.SetTemplate(doc, app, "ADRES2", SelectedItem.PersonAdres.Trim());
                    else
                        WordHelper.SetTemplate(doc, app, "ADRES2", "");
                    //Платеж
                    if (SelectedItem.PaymentGroup != null)
                        WordHelper.SetTemplate(doc, app, "PAYMENT_GROUP2", SelectedItem.PaymentGroup.Trim());
                    else
                        WordHelper.SetTemplate(doc, app, "PAYMENT_GROUP2", "");
                    // УИН
                    WordHelper.SetTemplate(doc, app, "UNIC_NUMBER_KV2", SelectedItem.UniqueNumberKV.Trim());
                    //КБК
                    WordHelper.SetTemplate(doc, app, "KBK2", SelectedItem.KBK.Trim());
                    //Сумма
                    WordHelper.SetTemplate(doc, app, "SUMMA2", SelectedItem.Summa.ToString());
                    // короткий УИН за квитанции
                    WordHelper.SetTemplate(doc, app, "UIN2", SelectedItem.PersonUin.Trim());

                    //Номер контракта
                    if (SelectedItem.ContractNumber != null)
                        WordHelper.SetTemplate(doc, app, "CONTRACT_NUMBER2", SelectedItem.ContractNumber.Trim());
                    else
                        WordHelper.SetTemplate(doc, app, "CONTRACT_NUMBER2", "");

                    //Контроль № {Всегда уникалный номер - устанавливается регионами самостоятельно УИ)
                    WordHelper.SetTemplate(doc, app, "UNIC_NUMBER_KV2", SelectedItem.UniqueNumberKV.Trim());

                    //Сведения о тех регионах, где контроля не существует. Отображается в поле регион ("Подразделение государственного надзора за техническим состоянием самоходных машин и других видов техники")
                    WordHelper.SetTemplate(doc, app, "REGION_NAME2", Current.Region.Name.Trim());

                    //Дата и время формирования квитанци укакзываем точно
                    WordHelper.SetTemplate(doc, app, "DATETIME_NOW2", DateTime.Now.ToShortDateString());

                    // QR код
                    using (var unitOfWork = new UnitOfWork())
                    {
                        var qrCode = (new QRCodeDAO(unitOfWork)).Create();

                        qrCode.IsPP = true;
                        qrCode.CreateDate = DateTime.Now;
                        qrCode.Inspector_Id = Current.Inspector_Id;

                        // Byte mode lets the encoder take the Cyrillic text of the payload as raw
                        // bytes rather than only digits or the alphanumeric set.
                        QRCodeEncoder qrEncoder = new QRCodeEncoder();
                        qrEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
                        // The small option draws each module at scale 1 with level H error
                        // correction, which has more redundancy and so gives a denser symbol. The
                        // default is scale 2 with level M.
                        if (Common.ClientOptionManager.IsSmallQRCode)
                        {
                            qrEncoder.QRCodeScale = 1;
                            qrEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.H;
                        }
                        else
                        {
                            qrEncoder.QRCodeScale = 2;
                            qrEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
                        }

                        // The payer name is split on single spaces into last, first and middle
                        // name. "A B C" gives three parts; a fourth word is dropped; two spaces in
                        // a row make an empty part, so "A  B" puts B into middleName.
                        string lastName=""; string firstName="";string middleName="";
                        // A null or whitespace-only name yields an empty array, which the check
                        // below turns into a message.
                        string[] nameParts = !string.IsNullOrWhiteSpace(SelectedItem.PersonName) ? SelectedItem.PersonName.Split(' ') : new string[0];
                        // This only catches a blank name. The template has already been filled by
                        // this point, so the message appears after Word has been opened, and Word is
                        // released without the unfinished document.
                        if (nameParts.Length == 0)
                        {
                            MdiManager.ShowMessage("Не заполнено ФИО плательщика");
                            WordHelper.ReleaseWord(app, false);
                            return;
                        }
                        
                        // Safe because the array has at least one element here, though that
                        // element can be empty when the name starts with a space.
                        lastName = nameParts[0];

                        // Shorter names leave the missing parts empty, and empty parts are left
                        // out of the payload below.
                        firstName = nameParts.Length > 1 ? nameParts[1] : "";

                        middleName = nameParts.Length > 2 ? nameParts[2] : "";

                        string FIO = "";
                        // Each non-blank part adds its own "|key=value" segment, so "A B" gives
                        // "|lastName=A|firstName=B" with no middleName key at all.
                        FIO = (!string.IsNullOrWhiteSpace(lastName) ? "|lastName=" + lastName.Trim() : string.Empty) +
                                   (!string.IsNullOrWhiteSpace(firstName) ? "|firstName=" + firstName.Trim() : string.Empty) +
                                   (!string.IsNullOrWhiteSpace(middleName) ? "|middleName=" + middleName.Trim() : string.Empty);

                        // Both layouts start with the same header and join Key=Value pairs with
                        // "|". Missing values either drop their key or write "=0", depending on
                        // the key.
                        string messageQR;
                        // Region code 52 gets its own layout. It has a fixed payee name,
                        // CorrespAcc always 0, PersAcc taken from UniqueNumberKV and FIO placed
                        // before UIN, and no CodeVersion or CodePage entries. The other layout
                        // takes Name from LongPrintName and PersAcc from PersAcc, puts FIO before
                        // PersAcc, and reads CodeVersion from the encoder before any Encode call.
                        if (Current.RegionCode == 52)
                            messageQR = "ST00012|Name="
                                            + "ОБРАЗЦОВЫЙ ПОЛУЧАТЕЛЬ ПЛАТЕЖЕЙ"
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.AccauntRecipient) ? "|PersonalAcc=" + SelectedItem.AccauntRecipient : "|PersonalAcc=0")
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.BankName) ? "|BankName=" + SelectedItem.BankName : "|BankName=0")
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.BIK) ? "|BIC=" + SelectedItem.BIK : string.Empty)
                                            + "|CorrespAcc=0"
                                            + (SelectedItem.Summa != null ? ("|Sum=" + (int)(SelectedItem.Summa * kopecksPerRuble)) : string.Empty)
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.INN) ? "|PayeeINN=" + SelectedItem.INN : string.Empty)
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.KPP) ? "|KPP=" + SelectedItem.KPP : string.Empty)
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.KBK) ? "|CBC=" + SelectedItem.KBK : string.Empty)
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.OKTMO) ? "|OKTMO=" + SelectedItem.OKTMO : string.Empty)
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.UniqueNumberKV.Trim()) ? "|PersAcc=" + SelectedItem.UniqueNumberKV.Trim() : "|PersAcc=0")
                                            + FIO
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.ChargeUIN) ? "|UIN=" + SelectedItem.ChargeUIN : "|UIN=0");
                        else    
                            messageQR = "ST00012|CodeVersion=" + qrEncoder.QRCodeVersion
                                            + "|CodePage=2"
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.LongPrintName) ? "|Name=" + SelectedItem.LongPrintName : string.Empty)
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.AccauntRecipient) ? "|PersonalAcc=" + SelectedItem.AccauntRecipient : "|PersonalAcc=0")
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.BankName) ? "|BankName=" + SelectedItem.BankName : "|BankName=0")
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.BIK) ? "|BIC=" + SelectedItem.BIK : string.Empty)
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.CorrespAcc) ? "|CorrespAcc=" + SelectedItem.CorrespAcc : "|CorrespAcc=0")
                                            + (SelectedItem.Summa != null ? ("|Sum=" + (int)(SelectedItem.Summa * kopecksPerRuble)) : string.Empty)
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.INN) ? "|PayeeINN=" + SelectedItem.INN : string.Empty)
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.KPP) ? "|KPP=" + SelectedItem.KPP : string.Empty)
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.KBK) ? "|CBC=" + SelectedItem.KBK : string.Empty)
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.OKTMO) ? "|OKTMO=" + SelectedItem.OKTMO : string.Empty)
                                            + FIO
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.PersAcc) ? "|PersAcc=" + SelectedItem.PersAcc : "|PersAcc=0")
                                            + (!string.IsNullOrWhiteSpace(SelectedItem.ChargeUIN) ? "|UIN=" + SelectedItem.ChargeUIN : "|UIN=0");

                        qrCode.Code = messageQR;
                        

                        // The payload is encoded with the settings chosen above, and the resulting
                        // image is put into the template's QRCode field.
                        WordHelper.SetTemplateQRCode(doc, app, "QRCode", qrEncoder.Encode(messageQR));
                    }

                // Reached only when the whole fill and the QR insert succeeded; the filled
                // document is kept.
                WordHelper.ReleaseWord(app);
            }
            catch (Exception ex)
            {
                // Catches failures from any step after the checks, including Word errors and
                // encoding errors, and drops the unfinished document.
                WordHelper.ReleaseWord(app, false);
                MdiManager.ShowMessage("Ошибка печати." + ex.Message);
            }
        }

        /// <summary>
        /// Команда выгрузки в csv файл
        /// </summary>
        private MyParentCommand ExportCSVCommand
        {
            // Builds a new command on every read; CreateToolBar adds it only for inspectorate code
            // 0.
            get
            {
                // The Form type marks the command as opening a window; its action is
                // CSVFileReportShow.
                return new MyParentCommand(MyParentCommandType.Form, CSVFileReportShow)
                {
                    Caption = "Выгрузка csv файла для Образцовска",
                    LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/export_32.png")
                };
            }
        }

        /// <summary>
        /// Выгрузка csv файла
        /// </summary>
        private void CSVFileReportShow()
        {
            Form form = new CSVFileReportWinForm();
            // ShowDialog is modal, so the register waits until the export form is closed.
            form.ShowDialog();
        }
    }
}
