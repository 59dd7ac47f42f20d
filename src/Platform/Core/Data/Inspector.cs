/*
 * A user of the program. Current.SignIn finds the user by Login, without regard to case, and
 * rejects inactive ones. ShortName formats the name for printing.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>Инспектор — пользователь программы (вход по Login).</summary>
    public partial class Inspector : DomainObject
    {
        public string Login { get => Get<string>(); set => Set(value); }
        public string Surname { get => Get<string>(); set => Set(value); }
        public string Firstname { get => Get<string>(); set => Set(value); }
        public string Middlename { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// Exposed for the session as Current.IsBokker.
        /// </summary>
        public bool IsBokker { get => Get<bool>(); set => Set(value); }
        /// <summary>
        /// Current.SignIn refuses entry when this is false.
        /// </summary>
        public bool IsActive { get => Get<bool>(); set => Set(value); }
        /// <summary>Коды прав через запятую (см. UserRights).</summary>
        public string Rights { get => Get<string>(); set => Set(value); }
        public long Inspectorate_Id { get => Get<long>(); set => Set(value); }
        /// <summary>
        /// Not mapped; Current.SignIn requires this and its Region to be set, or it throws.
        /// </summary>
        [NotMapped]
        public Inspectorate Inspectorate { get => Get<Inspectorate>(); set => Set(value); }

        /// <summary>Фамилия и инициалы: «Иванов И. И.».</summary>
        public string ShortName => (Surname + " " + Initial(Firstname) + Initial(Middlename)).Trim();

        /// <summary>
        /// Takes the first letter after trimming, with no change of case. For Surname "Ivanov",
        /// Firstname "Pyotr" and a null Middlename, ShortName gives "Ivanov P. ", which is trimmed
        /// to "Ivanov P.".
        /// </summary>
        private static string Initial(string name) => string.IsNullOrWhiteSpace(name) ? "" : name.Trim()[0] + ". ";
    }
}
