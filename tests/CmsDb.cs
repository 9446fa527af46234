/*
 * Gives each test its own database. It connects with no database selected, creates a new one,
 * joins CmsService to it through Program.join and runs schema.sql and the seed as one batch;
 * Dispose drops the database.
 */
using System;
using System.IO;
using Allelor.Core.Services;
using Allelor.Cms.Services;
using Allelor.Example;
using MySqlConnector;

namespace Allelor.Tests
{
    /// <summary>
    /// A fresh database with the shipped schema, and CmsService joined to it as the example joins it.
    /// </summary>
    public sealed class CmsDb : IDisposable
    {
        public readonly CmsService cms;
        private readonly DbService server;
        /// <summary>
        /// The name is allelor_t plus 32 hex characters with no hyphens, so each instance gets its
        /// own database.
        /// </summary>
        private readonly string name = "allelor_t" + Guid.NewGuid().ToString("N");

        public CmsDb(string seed = null)
        {
            var _b = new MySqlConnectionStringBuilder(Program.connectionString) { Database = "" };
            server = new DbService(_b.ConnectionString);
            server.execute($"CREATE DATABASE `{name}`", null);
            _b.Database = name;
            cms = Program.join(_b.ConnectionString);
            cms.db.execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")) + seed, null);
        }

        public void Dispose() => server.execute($"DROP DATABASE `{name}`", null);
    }
}
