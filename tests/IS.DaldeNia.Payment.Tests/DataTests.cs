using System;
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
    /// <summary>
    /// Sharing the "db" collection makes xUnit run these tests one at a time with the other
    /// database tests.
    /// </summary>
    [Collection("db")]
    public class DataTests
    {
        private static readonly Random Rnd = new Random();

        private static string Digits(int n)
        {
            return string.Concat(Enumerable.Range(0, n).Select(_ => Rnd.Next(10)));
        }

        [Fact]
        public void GetCountPaymentsCountsKnownUnknownAndAdjustmentDocumentsOfTheCode()
        {
            // A random code keeps rows from other tests or earlier runs out of the count.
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
                // Payments 1, 2 and 4 count. Payment 3 has the same code but another inspectorate,
                // so it is left out.
                Assert.Equal(3, dao.GetCountPayments(okato.Id));
                Assert.Equal(0, dao.GetCountPayments(spare.Id));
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
                // The missing code blocks the save, so the Id stays 0 until the code is filled in.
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
    }
}
