namespace PririRio.Utilities
{
    public static class DapperExtensions
    {
        public static T QueryReturning<T>(
            this System.Data.IDbConnection dbConn,
            string sql,
            object param,
            string fieldNameReturning,
            System.Data.IDbTransaction transaction = null,
            int? commandTimeout = null,
            System.Data.CommandType? commandType = null)
        {
            // Every '@' becomes ':', including any inside string literals, so "@id" becomes ":id"
            // for Oracle binding.
            sql = sql.Replace('@', ':');                        // Fix commandText syntax. Accept named parameters as '@' like SQL. But convert to ':' for Oracle.

            // Make sure dynamic variables are registered.
            var parms = new Dapper.DynamicParameters();
            // Only public instance properties of the argument are bound, so param must not be null
            // and fields are ignored.
            foreach (var prop in param.GetType().GetProperties(
                System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.Public))
            {
                // Property names become parameter names unchanged, so they must match the ":name"
                // placeholders in the SQL.
                parms.Add(prop.Name, prop.GetValue(param), direction: System.Data.ParameterDirection.Input);
            }

            // Name the return value parameter to match that in the ORACLE command/SP.
            parms.Add(fieldNameReturning, null, dbType: System.Data.DbType.Int64, direction: System.Data.ParameterDirection.Output);

            // The output parameter is read only after the command runs, so it must come after the
            // input parameters are added.
            Dapper.SqlMapper.Execute(dbConn, sql, parms, transaction, commandTimeout, commandType);

            // The output is declared Int64, so T should accept a long value, for example long or a
            // type it converts to.
            return parms.Get<T>(fieldNameReturning);
        }

        public static int ExecuteOracleSafe(
            this System.Data.IDbConnection dbConn,
            string sql,
            object param = null,
            System.Data.IDbTransaction transaction = null,
            int? commandTimeout = null,
            System.Data.CommandType? commandType = null)
        {
            // The same '@' to ':' rewrite as QueryReturning, but param goes to Dapper as given, so
            // it may be null.
            sql = sql.Replace('@', ':');                        // Fix commandText syntax. Accept named parameters as '@' like SQL. But convert to ':' for Oracle.

            return Dapper.SqlMapper.Execute(dbConn, sql, param, transaction, commandTimeout, commandType);
        }


    }
}
