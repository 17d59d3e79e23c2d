// Stand-in for the SQL Server ADO.NET provider: SQL Server cannot be had here, so this factory
// hands on to MySqlConnector against MariaDB (started with sql_mode MSSQL,NO_BACKSLASH_ESCAPES) and
// rewrites the forms of SQL Server's dialect that the project's SQL uses and MariaDB lacks.
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace Stubs
{
    public sealed class SqlServerProviderFactory : DbProviderFactory
    {
        public static readonly SqlServerProviderFactory Instance = new SqlServerProviderFactory();

        /// <summary>
        /// Only connections are made here, so the base DbProviderFactory gives null for
        /// CreateCommand, CreateParameter and the rest, where SqlClientFactory creates each.
        /// </summary>
        public override DbConnection CreateConnection() { return new SqlServerConnection(); }
    }

    public sealed class SqlServerConnection : DbConnection
    {
        internal readonly MySqlConnection Inner = new MySqlConnection();

        public override string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set { Inner.ConnectionString = new MySqlConnectionStringBuilder(value) { AllowUserVariables = true }.ConnectionString; }
        }
        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public override void Open() { Inner.Open(); }
        public override void Close() { Inner.Close(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return Inner.BeginTransaction(isolationLevel); }
        protected override DbCommand CreateDbCommand() { return new SqlServerCommand { Connection = this }; }
        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }
    }

    public sealed class SqlServerCommand : DbCommand
    {
        readonly MySqlCommand inner = new MySqlCommand();
        SqlServerConnection connection;

        public override string CommandText { get; set; }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
        protected override DbConnection DbConnection { get { return connection; } set { connection = (SqlServerConnection)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
        /// <summary>
        /// Kept but never handed to the inner command, while SqlCommand runs in the transaction set
        /// on it.
        /// </summary>
        protected override DbTransaction DbTransaction { get; set; }
        public override void Cancel() { inner.Cancel(); }
        /// <summary>
        /// Does nothing, unlike SqlCommand.Prepare, which prepares the command on the server.
        /// </summary>
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }

        MySqlCommand Ready()
        {
            inner.Connection = connection.Inner;
            // Text commands reach MariaDB rewritten by Translate, whereas SqlCommand sends
            // CommandText unchanged.
            inner.CommandText = CommandType == CommandType.Text ? Translate(CommandText) : CommandText;
            return inner;
        }
        public override int ExecuteNonQuery() { return Ready().ExecuteNonQuery(); }
        public override object ExecuteScalar() { return Ready().ExecuteScalar(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return Ready().ExecuteReader(behavior); }

        static readonly Regex Literal = new Regex("'(?:[^']|'')*'");
        static readonly Regex IsNull = new Regex(@"\bisnull\s*\(", RegexOptions.IgnoreCase);
        static readonly Regex Top = new Regex(@"\bselect\s+(distinct\s+)?top\s+(\d+)\s+", RegexOptions.IgnoreCase);
        static readonly Regex Declare = new Regex(@"^\s*declare\s+.*?(?=\bset\s+@)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex SetVariable = new Regex(@"^\s*set\s+(@\w+)\s*=\s*('(?:[^']|'')*'|[^\s']+)", RegexOptions.IgnoreCase);
        static readonly Regex Exec = new Regex(@"^\s*exec(?:ute)?\s+([\w\.\[\]]+)\s*(.*?)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>Rewrites SQL Server forms into MariaDB's: Declare/Set, exec, isnull, top, and + beside a string literal.</summary>
        public static string Translate(string sql)
        {
            var statements = new StringBuilder();
            Match declare = Declare.Match(sql);
            if (declare.Success)
            {
                sql = sql.Substring(declare.Length);
                for (Match set = SetVariable.Match(sql); set.Success; set = SetVariable.Match(sql))
                {
                    statements.Append("SET ").Append(set.Groups[1].Value).Append('=').Append(set.Groups[2].Value).Append(";\n");
                    sql = sql.Substring(set.Length);
                }
            }
            Match exec = Exec.Match(sql);
            if (exec.Success)
            {
                sql = "call " + exec.Groups[1].Value + "(" + exec.Groups[2].Value + ")";
            }
            var result = new StringBuilder();
            int at = 0;
            foreach (Match literal in Literal.Matches(sql))
            {
                result.Append(Code(sql.Substring(at, literal.Index - at), result.Length > 0, true)).Append(literal.Value);
                at = literal.Index + literal.Length;
            }
            result.Append(Code(sql.Substring(at), result.Length > 0, false));
            string text = result.ToString();
            Match top = Top.Match(text);
            if (top.Success)
            {
                // Only the first select top n is rewritten, and its limit goes at the end of the
                // whole text, so a TOP in a subquery does not keep SQL Server's meaning.
                text = text.Substring(0, top.Index) + "select " + top.Groups[1].Value + text.Substring(top.Index + top.Length) + " limit " + top.Groups[2].Value;
            }
            return statements.Append(text).ToString();
        }

        // A piece of SQL outside string literals; a '+' that touches a literal on either side joins strings.
        static string Code(string code, bool literalBefore, bool literalAfter)
        {
            code = IsNull.Replace(code, "ifnull(");
            if (literalBefore) code = Regex.Replace(code, @"^(\s*)\+", "$1||");
            if (literalAfter) code = Regex.Replace(code, @"\+(\s*)$", "||$1");
            return code;
        }
    }
}
