/*
 * Builds a fresh PostgreSQL test database for the payment tests: it drops and recreates it over a
 * connection to the server's postgres database, runs every SQL script in the scripts folder, then
 * sets the shared UnitOfWork connection string and signs in. The xUnit collection fixture below
 * creates one instance for all classes in the "db" collection.
 */
using System;
using System.IO;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;
using Npgsql;
using Xunit;

namespace IS.DaldeNia.Payment.Tests
{
    /// <summary>
    /// Recreates daldenia_test from src/Database/*.sql once per run, points UnitOfWork at it and signs in as the
    /// seeded inspector. Tests that need the database are marked [Collection("db")].
    /// </summary>
    public class TestDatabase
    {
        public const string Host = "localhost";
        public const string Name = "daldenia_test";

        public TestDatabase()
        {
            var server = string.Format("Host={0};Username=daldenia;Password=daldenia;Database=", Host);
            using (var admin = new NpgsqlConnection(server + "postgres"))
            {
                admin.Open();
                // The drop runs from the postgres database because a session cannot drop the
                // database it is connected to; "with (force)" ends other sessions that would block
                // the drop.
                Run(admin, "drop database if exists " + Name + " with (force)");
                Run(admin, "create database " + Name);
            }
            // With pooling off, disposing a connection closes it instead of returning it to a
            // pool.
            var connectionString = server + Name + ";Pooling=false";
            using (var db = new NpgsqlConnection(connectionString))
            {
                db.Open();
                // Ordinal file-name order fixes the run order (for example "01_tables.sql" before
                // "02_seed.sql", and uppercase before lowercase); each file is sent as one
                // command.
                foreach (var file in Directory.GetFiles(FindScripts(), "*.sql").OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal))
                    Run(db, File.ReadAllText(file));
            }
            UnitOfWork.ConnectionString = connectionString;
            Current.SignIn("inspector");
        }

        private static void Run(NpgsqlConnection connection, string sql)
        {
            using (var command = new NpgsqlCommand(sql, connection)) command.ExecuteNonQuery();
        }

        private static string FindScripts()
        {
            // Walks up from the test output folder to the first ancestor that contains
            // src/Database.
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var scripts = Path.Combine(dir.FullName, "src", "Database");
                if (Directory.Exists(scripts)) return scripts;
            }
            // This is the fallback when no ancestor matches; if this folder is also missing,
            // Directory.GetFiles throws.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database");
        }
    }

    /// <summary>
    /// Test classes in this collection share one TestDatabase and do not run in parallel with each
    /// other.
    /// </summary>
    [CollectionDefinition("db")]
    public class DatabaseCollection : ICollectionFixture<TestDatabase>
    {
    }
}
