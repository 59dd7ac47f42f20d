using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.Payment.Tests
{
    [Collection("db")]
    public class DataTests
    {
        private static readonly Random Rnd = new Random();

        private static string Digits(int n)
        {
            return string.Concat(Enumerable.Range(0, n).Select(_ => Rnd.Next(10)));
        }

        [Fact]
        public void KbkDefaultIsUnsetWithinItsGroupOnly()
        {
            long a1, a2, b1;
            using (var uow = new UnitOfWork())
            {
                var groupA = uow.Add(new PaymentGroup { Name = "Группа А" });
                var groupB = uow.Add(new PaymentGroup { Name = "Группа Б" });
                var kbkA1 = uow.Add(new KBK { Code = Digits(20), IsDefault = true, PaymentGroup = groupA });
                var kbkA2 = uow.Add(new KBK { Code = Digits(20), PaymentGroup = groupA });
                var kbkB1 = uow.Add(new KBK { Code = Digits(20), IsDefault = true, PaymentGroup = groupB });
                uow.SaveChanges();
                a1 = kbkA1.Id; a2 = kbkA2.Id; b1 = kbkB1.Id;

                var dao = new KbkDAO(uow);
                kbkA2.IsDefault = true;
                dao.SetNotDefaultAllKBKOnGroup(groupA.Id, kbkA2.Id);
                Assert.False(kbkA1.IsDefault);
                dao.SaveChanges();
            }
            using (var uow = new UnitOfWork())
            {
                var dao = new KbkDAO(uow);
                Assert.False(dao.GetById(a1).IsDefault);
                Assert.True(dao.GetById(a2).IsDefault);
                Assert.True(dao.GetById(b1).IsDefault);
                Assert.Equal("Группа А", dao.GetById(a2).PaymentGroup.Name);
            }
        }

        [Fact]
        public void DeactivatedOktmoLeavesTheActiveListsOnly()
        {
            var code = Digits(8);
            long id;
            using (var uow = new UnitOfWork())
            {
                var okato = uow.Add(new OKATO { Code = code, IsActive = true, IsDefault = true, Inspectorate_Id = Current.Inspectorate_Id });
                uow.SaveChanges();
                id = okato.Id;
                new OkatoDAO(uow).DeactivateAndCommit(id);
                Assert.False(okato.IsActive);
            }
            using (var uow = new UnitOfWork())
            {
                var dao = new OkatoDAO(uow);
                Assert.DoesNotContain(dao.Get(true), x => x.Id == id);
                Assert.Contains(dao.Get(false), x => x.Id == id && !x.IsActive && !x.IsDefault);
                Assert.DoesNotContain(dao.GetByInspectorateId(Current.Inspectorate_Id), x => x.Id == id);
                Assert.Equal(id, dao.GetOKATOOnCode(code, Current.Inspectorate_Id).Id);
            }
        }

        [Fact]
        public void GetCountPaymentsCountsKnownUnknownAndAdjustmentDocumentsOfTheCode()
        {
            var code = Digits(11);
            using (var uow = new UnitOfWork(false))
            {
                var other = new InspectorateDAO(uow).GetAll().First(x => x.Id != Current.Inspectorate_Id);
                var okato = uow.Add(new OKATO { Code = code, IsActive = true, Inspectorate_Id = Current.Inspectorate_Id });
                var spare = uow.Add(new OKATO { Code = Digits(8), IsActive = true, Inspectorate_Id = Current.Inspectorate_Id });
                uow.Add(new KnownPayment { Number = "1", MoneySum = 100, KBK = "99910807142011000110", OKATO = okato, PaymentGroup_Id = 3, Inspectorate_Id = Current.Inspectorate_Id });
                uow.Add(new UnknownPayment { Number = "2", OKATO = code, Inspectorate_Id = Current.Inspectorate_Id });
                uow.Add(new UnknownPayment { Number = "3", OKATO = code, Inspectorate_Id = other.Id });
                uow.Add(new UnknownPayment { Number = "4", Inspectorate_Id = Current.Inspectorate_Id, AdjustmentPayment = new AdjustmentPayment { OKATOAdjustment = okato, KBKAdjustment = "1" } });
                uow.SaveChanges();

                var dao = new OkatoDAO(uow);
                Assert.Equal(3, dao.GetCountPayments(okato.Id));
                Assert.Equal(0, dao.GetCountPayments(spare.Id));
            }
        }

        [Fact]
        public void BicImportReplacesTheWholeDirectory()
        {
            List<BIC> before;
            using (var uow = new UnitOfWork(false)) before = new BicDAO(uow).GetAll();
            try
            {
                var dao = new BicDAO(new UnitOfWork(false));
                dao.ClearAll();
                dao.AddAll(new List<BIC> { new BIC { Code = "049999001", Name = "БАНК ПЕРВЫЙ" }, new BIC { Code = "049999002", Name = "БАНК ВТОРОЙ", Type = 1 } });

                using (var uow = new UnitOfWork(false))
                {
                    var check = new BicDAO(uow);
                    Assert.Equal(new[] { "049999001", "049999002" }, check.GetAll().Select(x => x.Code).OrderBy(x => x));
                    Assert.Equal("БАНК ВТОРОЙ", check.GetBankByCode("049999002"));
                    Assert.Null(check.GetBankByCode(before.Select(x => x.Code).FirstOrDefault() ?? "0"));
                }
            }
            finally
            {
                var restore = new BicDAO(new UnitOfWork(false));
                restore.ClearAll();
                restore.AddAll(before.Select(x => new BIC { Code = x.Code, Name = x.Name, Region = x.Region, Country = x.Country, Index = x.Index, PrntBIC = x.PrntBIC, Adress = x.Adress, Type = x.Type }).ToList());
            }
        }

        [Fact]
        public void MissingRequiredFieldIsReportedAndBlocksTheSave()
        {
            using (var uow = new UnitOfWork())
            {
                var dao = new KbkDAO(uow);
                var kbk = dao.Create();
                kbk.Note = "Без кода";
                kbk.PaymentGroup = new PaymentGroupDAO(uow).GetAll().First();

                var result = dao.Validate(kbk);
                Assert.False(result.IsValid);
                var error = Assert.Single(result.ValidationErrors);
                Assert.Equal("Code", error.PropertyName);
                Assert.Equal("Не заполнено поле «Код»", error.ErrorMessage);
                Assert.Throws<ValidationException>(() => dao.SaveChanges());
                Assert.Equal(0, kbk.Id);

                kbk.Code = Digits(20);
                Assert.True(dao.Validate(kbk).IsValid);
                dao.SaveChanges();
                Assert.NotEqual(0, kbk.Id);
            }
        }

        [Fact]
        public void RemovingAViewRowIsRefused()
        {
            using (var uow = new UnitOfWork())
                Assert.Throws<InvalidOperationException>(() => uow.Remove(new Core.Data.Domain.Payment.Views.ClaimCheckView { Id = 1 }));
        }

        [Fact]
        public void PrintedQrCodeIsSavedWithoutSaveChanges()
        {
            var payload = "ST00012|Name=" + Digits(12);
            using (var uow = new UnitOfWork())
            {
                var qr = new QRCodeDAO(uow).Create();
                qr.IsPP = true;
                qr.CreateDate = DateTime.Now;
                qr.Inspector_Id = Current.Inspector_Id;
                qr.Code = payload;
            }
            using (var uow = new UnitOfWork())
                Assert.Single(uow.Query<QRCode>("select * from qrcode where code = @payload", new { payload }), x => x.IsPP && x.Inspector_Id == Current.Inspector_Id);
        }
    }
}
