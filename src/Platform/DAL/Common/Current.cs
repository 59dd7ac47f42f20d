/*
 * Static session state filled by SignIn: the inspector, the inspector's office and region, and the
 * rights. Every shortcut property dereferences these objects, so reading them before a successful
 * SignIn throws NullReferenceException. SignIn loads the inspector in a short-lived unit of work,
 * checks it, and only then replaces the state.
 */
using System;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>Сеанс работы: вошедший инспектор, его инспекция, регион и права.</summary>
    public static class Current
    {
        /// <summary>
        /// Only SignIn sets these; they keep their values until the next successful sign-in.
        /// </summary>
        public static Inspector Inspector { get; private set; }
        public static Inspectorate Inspectorate { get; private set; }
        public static Region Region { get; private set; }
        public static UserRights UserRights { get; private set; }

        /// <summary>
        /// Shortcut properties for the current session; each fails if SignIn has not succeeded yet.
        /// </summary>
        public static long Inspector_Id => Inspector.Id;
        public static long Inspectorate_Id => Inspectorate.Id;
        public static byte RegionCode => Region.Code;
        /// <summary>Региональное управление (инспекция с кодом 0).</summary>
        public static bool IsMain => Inspectorate.Code == 0;
        /// <summary>
        /// Read from the inspector's own IsBokker flag.
        /// </summary>
        public static bool IsBokker => Inspector.IsBokker;
        /// <summary>Работа с ГИС ГМП: право GISGMP (или на записи GISGMPPayment).</summary>
        public static bool IsVisibleGISGMP => UserRights.Has("GISGMPPayment", "GISGMP");

        /// <summary>Вход по имени пользователя; неизвестный или отключенный инспектор не входит.</summary>
        public static void SignIn(string login)
        {
            // The unit of work serves only this lookup and is disposed afterwards; the loaded
            // objects are kept.
            using (var unit = new UnitOfWork(false))
            {
                // lower() on both sides makes the login match ignore case. If several rows match,
                // FirstOrDefault takes the first one returned.
                var inspector = unit.Query<Inspector>("select * from inspector where lower(login) = lower(@login)", new { login }).FirstOrDefault();
                // A missing or inactive inspector throws before any state changes.
                if (inspector == null || !inspector.IsActive)
                    throw new InvalidOperationException(string.Format("Пользователь «{0}» не найден или отключен.", login));
                // The region check runs after the office check, so Region is read only when
                // Inspectorate is set.
                if (inspector.Inspectorate == null || inspector.Inspectorate.Region == null)
                    throw new InvalidOperationException(string.Format("У пользователя «{0}» не указана инспекция или ее регион.", login));
                // The fields are assigned only after both checks pass, so a failed sign-in leaves
                // the previous session untouched.
                Inspector = inspector;
                Inspectorate = inspector.Inspectorate;
                Region = inspector.Inspectorate.Region;
                // Rights are built from the inspector's comma-separated Rights text.
                UserRights = new UserRights(inspector.Rights);
            }
        }
    }
}
