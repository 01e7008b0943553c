/*
 * Rewrites the SQL text of the commands Entity Framework runs, replacing each occurrence of the
 * fixed qualifier "17_ready.dbo" with a schema given at construction before the command executes.
 * The three Executing hooks, for non-queries, readers and scalars, make the same replacement,
 * while the Executed hooks do nothing. It takes effect only once added to Entity Framework's
 * interception.
 */
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Infrastructure.Interception;


namespace kontirdotnet
{
    // Used to intercept Entity Framework database calls
    internal class ReplaceSchemaInterceptor : IDbCommandInterceptor
    {
        /// <summary>
        /// Substituted verbatim, so "other.dbo" turns "SELECT * FROM 17_ready.dbo.T" into "SELECT *
        /// FROM other.dbo.T".
        /// </summary>
        private readonly string _newSchema;

        public ReplaceSchemaInterceptor(string newSchema)
        {
            _newSchema = newSchema;
        }

        public void NonQueryExecuted(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
        {
        }

        public void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
        {
            command.CommandText = command.CommandText.Replace("17_ready.dbo", _newSchema);
        }

        public void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
        }

        public void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            command.CommandText = command.CommandText.Replace("17_ready.dbo", _newSchema);
        }

        public void ScalarExecuted(DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
        {
        }

        public void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
        {
            command.CommandText = command.CommandText.Replace("17_ready.dbo", _newSchema);
        }
    }
}
