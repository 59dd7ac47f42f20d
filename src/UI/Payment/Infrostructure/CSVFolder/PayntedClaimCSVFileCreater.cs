/*
 * Turns PaymentViewBuf rows into semicolon-separated text with an eleven-column header and one
 * line per payment. LoadPaymentList must be called before CreateFile; otherwise CreateString
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using IS.DaldeNia.Core.Data.View;
using IS.DaldeNia.Platform.Common;

namespace IS.DaldeNia.UI.Payment.Infrostructure.CSVFolder
{
    public class PayntedClaimCSVFileCreater : AbstractCSVFileCreater
    {
        List<PaymentViewBuf> paymentList;
       

        public void LoadPaymentList(List<PaymentViewBuf> paymentList)
        {
            this.paymentList = paymentList;
        }

        internal override string CreateString()
        {
            if (paymentList == null)
            {
                throw new Exception("Ошибка - отсутствует список платежей.");
            }

            string str = "Код района;Название района;Вид платежа (0-гос.пошлина, 1-адм.сбор, 2-штраф, 3-штраф через суд, 4-гос.пошлина в субъект РФ);№ документа;Дата оплаты;Банк;Наименование организации или частного лица;ИНН;Сумма платежа;Дата нарушения или виды услуг в формате [код услуги]:[дата оказания услуги]:[количество действий]:[кому оказана услуга]:[стоимость услуги];Дата занесения платежа" + Environment.NewLine;


            foreach (PaymentViewBuf pay in paymentList)
            {
                // The tenth column packs one service as code:date:1::price, matching the five
                // colon-separated parts named in the header, with the count fixed at 1 and the
                // recipient left empty. Only the bank and person names are quoted, and a null
                // Summa or Price prints as empty.
                string s = pay.RayonExportCode.ToString() + separator + pay.RayonName + separator + pay.PaymentType + separator + pay.DocumentNumber + separator + DateHelper.GetDate(pay.PayntedDate) + separator + Text(pay.BankName) + separator + Text(pay.PersonName) + separator + pay.INN + separator + pay.Summa.ToString()+separator+ pay.CodService + serviceSeparator + DateHelper.GetDate(pay.OperationDate)+ serviceSeparator + "1" +serviceSeparator +serviceSeparator+pay.Price.ToString() + separator + DateHelper.GetDate(pay.InsertPayntedDate) + Environment.NewLine;
                str += s;
            }
            return str;

        }
        /// <summary>
        /// Instance field initialisers run before the constructor, so placing this field after
        /// CreateString does not matter.
        /// </summary>
        string serviceSeparator = ":";
    }
}
