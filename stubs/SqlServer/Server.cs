// Stand-in for Microsoft SQL Server, for this program's tests and local runs. It speaks the part of
// TDS 7.4 that Mono's System.Data.SqlClient uses and hands the work to SQLite.
// Server.cs: the listener, and one session per client connection: login, SQL batches, RPC calls,
// transaction requests, the server statements, and running statements on SQLite.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: mono SqlServerStandIn.exe <port> <dataFolder>");
                return 2;
            }
            Functions.Register();
            var catalog = new Catalog(Path.GetFullPath(args[1]));
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening");
            Console.Out.Flush();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(new Session(client, catalog).Run) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>A parameter value of a request, and whether the client sent it as a character type.</summary>
    class Param
    {
        public object Value;
        public bool IsText;
    }

    /// <summary>Thrown when an error has already been written to the reply.</summary>
    class Reported : Exception { }

    class Session
    {
        static readonly string Server = Environment.MachineName;
        static long txCounter;

        readonly TcpClient client;
        readonly Stream net;
        readonly Catalog catalog;
        int packetSize = 4096;
        string database = "master", loginDatabase = "master";
        SqliteConnection conn;                 // open for one request, or for the whole transaction
        readonly HashSet<string> attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        int txDepth;
        readonly byte[] txId = new byte[8];
        Dictionary<string, Param> parameters = new Dictionary<string, Param>();
        HashSet<string> textColumns, otherColumns;

        public Session(TcpClient client, Catalog catalog)
        {
            this.client = client;
            this.catalog = catalog;
            net = client.GetStream();
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    TdsMessage m = TdsMessage.Read(net);
                    if (m == null) break;
                    // A reset here only rolls back the open transaction and returns to the login's
                    // database, whereas SQL Server's connection reset also clears SET options,
                    // temporary tables and other session state.
                    if ((m.Status & 0x08) != 0) Reset();
                    textColumns = null;
                    byte[] reply;
                    switch (m.Type)
                    {
                        case 0x12: reply = PreLogin(); break;
                        case 0x10:
                            reply = Login(m.Data, out bool ok);
                            TdsMessage.Send(net, reply, packetSize);
                            if (!ok) return;
                            continue;
                        case 0x01: reply = Batch(m.Data); break;
                        case 0x03: reply = Rpc(m.Data); break;
                        case 0x0E: reply = TransactionRequest(m.Data); break;
                        // An attention is only read once the previous request has been fully
                        // answered, so nothing is cancelled and the reply just acknowledges it,
                        // whereas SQL Server stops the request that is running.
                        case 0x06:
                            var attention = new TdsWriter();
                            attention.Done(TdsWriter.DONE, TdsWriter.Attention, 0);
                            reply = attention.ToArray();
                            break;
                        default:
                            var w = new TdsWriter();
                            WriteError(w, new SqlError(50000, "Packet type 0x" + m.Type.ToString("X2") + " is not supported by the stand-in."));
                            w.Done(TdsWriter.DONE, TdsWriter.Error, 0);
                            reply = w.ToArray();
                            break;
                    }
                    TdsMessage.Send(net, reply, packetSize);
                }
            }
            catch (IOException) { }
            catch (Exception e) { Console.Error.WriteLine(e); }
            finally
            {
                Reset();
                client.Close();
            }
        }

        /// <summary>A pooled connection taken again, or a closed one: its transaction rolled back, its database the login's.</summary>
        void Reset()
        {
            if (txDepth > 0)
            {
                try { Catalog.Exec(conn, "ROLLBACK"); } catch (SqliteException) { }
                txDepth = 0;
            }
            Release();
            database = loginDatabase;
        }

        static byte[] PreLogin()
        {
            return new byte[]
            {
                0x00, 0, 26, 0, 6,   // VERSION
                0x01, 0, 32, 0, 1,   // ENCRYPTION
                0x02, 0, 33, 0, 1,   // INSTOPT
                0x03, 0, 34, 0, 0,   // THREADID (empty)
                0x04, 0, 34, 0, 1,   // MARS
                0xFF,
                10, 50, 0x06, 0x40, 0, 0,
                0x02,                // encryption not supported
                0x00,
                0x00,
            };
        }

        byte[] Login(byte[] d, out bool ok)
        {
            Func<int, string> field = pos => Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, pos), BitConverter.ToUInt16(d, pos + 2) * 2);
            // Only the database name is read from the login, and user name and password are
            // ignored, so any login to an existing database succeeds, unlike SQL Server, which
            // authenticates it.
            string name = field(68);
            if (name.Length == 0) name = "master";
            var w = new TdsWriter();
            DbInfo db = catalog.Find(name);
            ok = db != null && File.Exists(db.DataPath);
            if (!ok)
            {
                w.Message(0xAA, 4060, 1, 11, "Cannot open database \"" + name + "\" requested by the login. The login failed.", Server, 1);
                w.Done(TdsWriter.DONE, TdsWriter.Error, 0);
                return w.ToArray();
            }
            database = loginDatabase = db.Name;
            int requested = BitConverter.ToInt32(d, 8);
            if (requested < 512 || requested > 32767) requested = 4096;
            w.EnvChange(1, database, "master");
            w.Message(0xAB, 5701, 2, 0, "Changed database context to '" + database + "'.", Server, 1);
            w.EnvChange(7, ColType.Collation, new byte[0]);
            w.EnvChange(2, "us_english", "");
            w.LoginAck("Microsoft SQL Server", new byte[] { 10, 50, 0x06, 0x40 });
            w.EnvChange(4, requested.ToString(), "4096");
            w.Done(TdsWriter.DONE, 0, 0);
            packetSize = requested;
            return w.ToArray();
        }

        static BinaryReader AfterHeaders(byte[] data)
        {
            var r = new BinaryReader(new MemoryStream(data), Encoding.Unicode);
            r.BaseStream.Position = BitConverter.ToInt32(data, 0); // ALL_HEADERS skipped
            return r;
        }

        byte[] Batch(byte[] data)
        {
            int headers = BitConverter.ToInt32(data, 0);
            string text = Encoding.Unicode.GetString(data, headers, data.Length - headers);
            var w = new TdsWriter();
            parameters = new Dictionary<string, Param>();
            bool ok;
            try { ok = RunText(text, w, TdsWriter.DONE); }
            finally { Release(); }
            if (!ok) w.Done(TdsWriter.DONE, TdsWriter.Error, 0);
            w.EndWithLastDone();
            return w.ToArray();
        }

        byte[] Rpc(byte[] data)
        {
            var w = new TdsWriter();
            bool ok = true;
            try
            {
                BinaryReader r = AfterHeaders(data);
                ushort length = r.ReadUInt16();
                // A procedure ID other than 10 becomes an empty name and so ends in error 2812,
                // whereas SQL Server also runs the other well-known IDs, such as sp_prepare.
                string proc = length == 0xFFFF ? (r.ReadUInt16() == 10 ? "sp_executesql" : "") : Encoding.Unicode.GetString(r.ReadBytes(length * 2));
                r.ReadUInt16(); // option flags
                var args = new List<KeyValuePair<string, Param>>();
                while (r.BaseStream.Position < r.BaseStream.Length)
                {
                    byte nameLength = r.ReadByte();
                    if (nameLength == 0x80 || nameLength == 0xFF) break; // a further RPC in the same message: not used by the client
                    string name = Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2)).ToLowerInvariant();
                    r.ReadByte(); // status flags
                    object value = ColType.ReadParam(r, out bool isText);
                    args.Add(new KeyValuePair<string, Param>(name.Length == 0 ? null : name, new Param { Value = value, IsText = isText }));
                }
                proc = proc.Split('.').Last().Trim('[', ']').ToLowerInvariant();
                if (proc == "sp_executesql")
                {
                    parameters = args.Where(a => a.Key != null).ToDictionary(a => a.Key, a => a.Value);
                    ok = RunText(args.Count > 0 ? args[0].Value.Value as string ?? "" : "", w, TdsWriter.DONEINPROC);
                }
                else
                {
                    parameters = new Dictionary<string, Param>();
                    Call(proc, args, w, TdsWriter.DONEINPROC);
                }
            }
            catch (Reported) { ok = false; }
            catch (Exception e) when (!(e is IOException)) { WriteError(w, e); ok = false; }
            finally { Release(); }
            // The return status is always 0 and no OUTPUT parameter values are sent back, whereas
            // SQL Server returns the procedure's RETURN value and its output parameters.
            if (ok) { w.ReturnStatus(0); w.Done(TdsWriter.DONEPROC, 0, 0); }
            else w.Done(TdsWriter.DONEPROC, TdsWriter.Error, 0);
            return w.ToArray();
        }

        byte[] TransactionRequest(byte[] data)
        {
            var w = new TdsWriter();
            try
            {
                BinaryReader r = AfterHeaders(data);
                ushort type = r.ReadUInt16();
                switch (type)
                {
                    case 5: // begin
                        // The isolation level byte is skipped, so every transaction starts the
                        // same way, with BEGIN IMMEDIATE.
                        r.ReadByte(); r.ReadBytes(r.ReadByte() * 2);
                        BeginTransaction(w);
                        break;
                    case 7: case 8: // commit, rollback
                        r.ReadBytes(r.ReadByte() * 2);
                        byte flags = r.ReadByte();
                        if (txDepth > 0) txDepth = 1;
                        EndTransaction(type == 7, w);
                        if ((flags & 1) != 0) { r.ReadByte(); r.ReadBytes(r.ReadByte() * 2); BeginTransaction(w); }
                        break;
                    default:
                        throw new SqlError(50000, "Transaction manager request " + type + " is not supported by the stand-in.");
                }
                w.Done(TdsWriter.DONE, 0, 0);
            }
            catch (Exception e) when (!(e is IOException))
            {
                WriteError(w, e);
                w.Done(TdsWriter.DONE, TdsWriter.Error, 0);
            }
            finally { Release(); }
            return w.ToArray();
        }

        void BeginTransaction(TdsWriter w)
        {
            if (txDepth > 0) { txDepth++; return; }
            // BEGIN IMMEDIATE takes SQLite's write lock on the whole database file at once, so
            // another session's transaction on the same database waits from its BEGIN onwards,
            // whereas SQL Server locks rows and pages only as they are touched.
            Catalog.Exec(Connection(), "BEGIN IMMEDIATE");
            txDepth = 1;
            BitConverter.GetBytes(Interlocked.Increment(ref txCounter)).CopyTo(txId, 0);
            w.EnvChange(8, txId, new byte[0]);
        }

        void EndTransaction(bool commit, TdsWriter w)
        {
            if (txDepth == 0)
                throw new SqlError(commit ? 3902 : 3903, "The " + (commit ? "COMMIT" : "ROLLBACK") + " TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (commit && --txDepth > 0) return;
            txDepth = 0;
            bool committed = false;
            try
            {
                if (commit) { Catalog.Exec(conn, "COMMIT"); committed = true; }
                else Catalog.Exec(conn, "ROLLBACK");
            }
            catch (SqliteException)
            {
                if (!commit) return; // SQLite already rolled back on its own
                try { Catalog.Exec(conn, "ROLLBACK"); } catch (SqliteException) { }
                throw;
            }
            finally
            {
                Release();
                w.EnvChange((byte)(committed ? 9 : 10), new byte[0], (byte[])txId.Clone());
            }
        }

        /// <summary>The SQLite connection of the current database, opened with master attached as sysmaster.</summary>
        SqliteConnection Connection()
        {
            if (conn != null) return conn;
            DbInfo db = catalog.Find(database);
            if (db == null || !File.Exists(db.DataPath))
                throw new SqlError(911, "Database '" + database + "' does not exist. Make sure that the name is entered correctly.");
            conn = Catalog.Open(db.DataPath);
            attached.Clear();
            Catalog.Exec(conn, "ATTACH DATABASE " + Catalog.Quote(catalog.MasterPath) + " AS sysmaster");
            return conn;
        }

        /// <summary>Closes the connection unless a transaction holds it, so no database file stays open between requests.</summary>
        void Release()
        {
            if (txDepth > 0 || conn == null) return;
            conn.Dispose();
            conn = null;
        }

        static void WriteError(TdsWriter w, Exception e)
        {
            int number = 50000;
            string text = e.Message;
            if (e is SqlError se) number = se.Number;
            else if (e is SqliteException)
            {
                text = text.Substring(text.LastIndexOf('\n') + 1).Trim();
                string name = text.Substring(text.IndexOf(':') + 1).Trim();
                if (text.StartsWith("no such table:")) { number = 208; text = "Invalid object name '" + name.Split('.').Last() + "'."; }
                else if (text.StartsWith("no such column:")) { number = 207; text = "Invalid column name '" + name.Split('.').Last() + "'."; }
                else if (text.StartsWith("UNIQUE constraint failed") || text.Contains("PRIMARY KEY"))
                {
                    number = 2627;
                    text = "Violation of PRIMARY KEY constraint. Cannot insert duplicate key in object 'dbo." + name.Split('.').First() + "'.";
                }
            }
            w.Message(0xAA, number, 1, 16, text, Server, 1);
        }

        /// <summary>Runs the statements of a batch (or procedure body); on the first error writes it and returns false.</summary>
        bool RunText(string text, TdsWriter w, byte done)
        {
            foreach (string statement in Sql.SplitBatch(text))
            {
                try { Execute(statement, w, done); }
                catch (Reported) { return false; }
                catch (Exception e) when (!(e is IOException)) { WriteError(w, e); return false; }
            }
            return true;
        }

        void Execute(string statement, TdsWriter w, byte done)
        {
            List<Token> tokens = Sql.Tokenize(statement);
            List<Token> sig = Sql.Significant(tokens);
            if (sig.Count == 0) return;
            string k0 = sig[0].Upper, k1 = sig.Count > 1 ? sig[1].Upper : "";
            switch (k0)
            {
                case "USE":
                    Use(sig[1].Value, w);
                    break;
                // SET statements have no effect here: after SET NOCOUNT ON, for example, row
                // counts are still sent.
                case "SET":
                    break;
                case "BEGIN":
                    if (k1 != "TRAN" && k1 != "TRANSACTION") throw new SqlError(50000, "BEGIN ... END blocks are not supported by the stand-in.");
                    BeginTransaction(w);
                    break;
                case "COMMIT": case "ROLLBACK":
                    EndTransaction(k0 == "COMMIT", w);
                    break;
                case "CREATE": case "DROP": case "ALTER": case "BACKUP": case "RESTORE":
                    if (k0 == "BACKUP" || k0 == "RESTORE" || k1 == "DATABASE") { ServerStatement(sig, w, done); return; }
                    if (k1 == "PROC" || k1 == "PROCEDURE") { Procedure(statement, sig, k0); break; }
                    if (k1 != "TABLE" || k0 == "DROP") goto default;
                    var ctx = Context();
                    foreach (string s in k0 == "CREATE" ? Sql.CreateTable(statement, ctx) : Sql.AlterTable(statement, ctx))
                        Catalog.Exec(Connection(), s);
                    textColumns = null;
                    break;
                case "EXEC": case "EXECUTE":
                    int i = 1;
                    while (i + 2 < sig.Count && sig[i + 1].IsOp(".")) i += 2;
                    var args = new List<KeyValuePair<string, Param>>();
                    foreach (List<Token> arg in SplitArgs(sig, i + 1))
                    {
                        bool named = arg.Count > 2 && arg[0].Kind == Kind.Var && arg[1].IsOp("=");
                        object value = ArgValue(arg.Skip(named ? 2 : 0).ToList());
                        args.Add(new KeyValuePair<string, Param>(named ? arg[0].Text.ToLowerInvariant() : null, new Param { Value = value, IsText = value is string }));
                    }
                    Call(sig[i].Value.ToLowerInvariant(), args, w, done);
                    return;
                default:
                    Query(statement, w, done, k0);
                    return;
            }
            w.Done(done, TdsWriter.More, 0);
        }

        RewriteContext Context()
        {
            return new RewriteContext
            {
                CurrentDb = database,
                IsTextParam = n => parameters.TryGetValue(n, out Param p) && (p.IsText || p.Value is string),
                IsTextColumn = IsTextColumn,
            };
        }

        /// <summary>Whether a column name is of a character type in the tables of the current database (and of no other type).</summary>
        bool IsTextColumn(string name)
        {
            if (textColumns == null)
            {
                textColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                otherColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                using (var cmd = Connection().CreateCommand())
                {
                    cmd.CommandText = "SELECT p.name, p.type FROM sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type IN ('table', 'view')";
                    using (var r = cmd.ExecuteReader())
                        while (r.Read()) (Sql.IsTextType(r.GetString(1)) ? textColumns : otherColumns).Add(r.GetString(0));
                }
            }
            return textColumns.Contains(name) && !otherColumns.Contains(name);
        }

        /// <summary>A statement run on SQLite: its result set, or its row count.</summary>
        void Query(string statement, TdsWriter w, byte done, string k0)
        {
            RewriteContext ctx = Context();
            string sql = Sql.Rewrite(statement, ctx);
            SqliteConnection c = Connection();
            foreach (string db in ctx.Attach.Distinct(StringComparer.OrdinalIgnoreCase))
            {
                if (attached.Contains(db)) continue;
                DbInfo info = catalog.Find(db);
                if (info == null) throw new SqlError(911, "Database '" + db + "' does not exist. Make sure that the name is entered correctly.");
                Catalog.Exec(c, "ATTACH DATABASE " + Catalog.Quote(info.DataPath) + " AS [" + db.Replace("]", "]]") + "]");
                attached.Add(db);
            }
            var probed = new Dictionary<int, string>();
            if (ctx.Probe != null)
            {
                try
                {
                    using (var cmd = Command(c, ctx.Probe))
                    using (SqliteDataReader r = cmd.ExecuteReader(System.Data.CommandBehavior.SchemaOnly))
                        foreach (int k in ctx.ProbeColumns) if (k < r.FieldCount) probed[k] = r.GetDataTypeName(k);
                }
                catch (SqliteException) { } // then the values decide
            }
            using (var cmd = Command(c, sql))
            {
                using (SqliteDataReader r = cmd.ExecuteReader())
                {
                    if (r.FieldCount == 0)
                    {
                        ushort curCmd = (ushort)(k0 == "INSERT" ? 0xC3 : k0 == "DELETE" ? 0xC4 : k0 == "UPDATE" ? 0xC5 : 0);
                        w.Done(done, (ushort)(TdsWriter.More | (curCmd != 0 ? TdsWriter.Count : 0)), curCmd != 0 ? r.RecordsAffected : 0, curCmd);
                        if (k0 == "CREATE" || k0 == "DROP") textColumns = null;
                        return;
                    }
                    int n = r.FieldCount;
                    var declared = new string[n];
                    for (int i = 0; i < n; i++)
                    {
                        declared[i] = ctx.CastTypes.TryGetValue(i, out string cast) ? cast : r.GetDataTypeName(i);
                        if (string.IsNullOrEmpty(declared[i]) && probed.TryGetValue(i, out string probe)) declared[i] = probe;
                    }
                    var rows = new List<object[]>();
                    while (r.Read())
                    {
                        var row = new object[n];
                        for (int i = 0; i < n; i++) row[i] = ReadValue(r, i);
                        rows.Add(row);
                    }
                    var columns = new Column[n];
                    for (int i = 0; i < n; i++)
                        columns[i] = new Column(ctx.Unnamed.Contains(i) ? "" : r.GetName(i), ColType.FromDeclared(declared[i]) ?? ColType.FromValues(rows.Select(x => x[i])));
                    WriteResult(w, done, columns, rows);
                }
            }
        }

        SqliteCommand Command(SqliteConnection c, string sql)
        {
            var cmd = c.CreateCommand();
            cmd.CommandText = sql;
            foreach (var p in parameters) cmd.Parameters.Add(new SqliteParameter(p.Key, Values.ToSqlite(p.Value.Value)));
            return cmd;
        }

        /// <summary>A value as SQLite's reader gives it for the declared type; when that conversion fails, as stored.</summary>
        static object ReadValue(SqliteDataReader r, int i)
        {
            if (r.IsDBNull(i)) return null;
            try { return r.GetValue(i); } catch (Exception) { }
            try { return r.GetString(i); } catch (Exception) { }
            return r.GetDouble(i);
        }

        static void WriteResult(TdsWriter w, byte done, IList<Column> columns, List<object[]> rows)
        {
            w.ColMetadata(columns);
            foreach (object[] row in rows) w.Row(columns, row);
            w.Done(done, TdsWriter.More | TdsWriter.Count, rows.Count, 0xC1);
        }

        void Use(string name, TdsWriter w)
        {
            DbInfo db = catalog.Find(name);
            if (db == null) throw new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
            if (txDepth > 0) throw new SqlError(50000, "The stand-in cannot change the database inside a transaction.");
            Release();
            string old = database;
            database = db.Name;
            w.EnvChange(1, database, old);
            w.Message(0xAB, 5701, 1, 0, "Changed database context to '" + database + "'.", Server, 1);
        }

        // ---- server statements ----

        object TokenValue(Token t)
        {
            switch (t.Kind)
            {
                case Kind.Str: return t.Value;
                case Kind.Var: return parameters.TryGetValue(t.Text.ToLowerInvariant(), out Param p) ? p.Value : null;
                case Kind.Number:
                    if (long.TryParse(t.Text, out long l)) return l;
                    return double.Parse(t.Text, System.Globalization.CultureInfo.InvariantCulture);
            }
            return t.Is("NULL") ? null : t.Value;
        }

        /// <summary>The value after "word =" (e.g. DISK = 'path', FILE = 2).</summary>
        string ValueAfter(List<Token> sig, string word)
        {
            for (int i = 0; i + 2 < sig.Count; i++)
                if (sig[i].Is(word) && sig[i + 1].IsOp("=")) return Convert.ToString(TokenValue(sig[i + 2]));
            return null;
        }

        void ServerStatement(List<Token> sig, TdsWriter w, byte done)
        {
            // No informational messages are sent, such as the processed-pages lines that SQL
            // Server writes for BACKUP and RESTORE.
            if (txDepth > 0) throw new SqlError(226, sig[0].Upper + " " + sig[1].Upper + " statement not allowed within multi-statement transaction.");
            Release();
            string disk = ValueAfter(sig, "DISK");
            int file = int.TryParse(ValueAfter(sig, "FILE"), out int f) ? f : 1;
            string name = sig.Count > 2 ? Convert.ToString(TokenValue(sig[2])) : null;
            switch (sig[0].Upper + " " + sig[1].Upper)
            {
                case "CREATE DATABASE": catalog.Create(name); break;
                case "DROP DATABASE":
                    foreach (Token t in sig.Skip(2).Where(t => t.IsName)) catalog.Drop(t.Value);
                    break;
                case "ALTER DATABASE": catalog.Alter(name); break;
                case "BACKUP DATABASE": catalog.Backup(name, disk, sig.Any(t => t.Is("INIT") || t.Is("FORMAT"))); break;
                case "RESTORE FILELISTONLY":
                    WriteResult(w, done, Catalog.FileListColumns, catalog.FileList(disk, file));
                    return;
                case "RESTORE DATABASE":
                    var moves = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    for (int i = 0; i + 3 < sig.Count; i++)
                        if (sig[i].Is("MOVE") && sig[i + 2].Is("TO")) moves[Convert.ToString(TokenValue(sig[i + 1]))] = Convert.ToString(TokenValue(sig[i + 3]));
                    catalog.Restore(name, disk, file, moves, sig.Any(t => t.Is("REPLACE")));
                    break;
                default:
                    throw new SqlError(50000, sig[0].Upper + " " + sig[1].Upper + " is not supported by the stand-in.");
            }
            w.Done(done, TdsWriter.More, 0);
        }

        static IEnumerable<List<Token>> SplitArgs(List<Token> sig, int from)
        {
            var arg = new List<Token>();
            for (int i = from; i < sig.Count; i++)
            {
                if (sig[i].IsOp(",") && sig[i].Depth == 0) { yield return arg; arg = new List<Token>(); continue; }
                arg.Add(sig[i]);
            }
            if (arg.Count > 0) yield return arg;
        }

        object ArgValue(List<Token> arg)
        {
            if (arg.Count == 0) return null;
            if (arg[0].IsOp("-") && arg.Count > 1)
            {
                object v = TokenValue(arg[1]);
                return v is long l ? -l : v is double d ? (object)-d : v;
            }
            return TokenValue(arg[0]);
        }

        static object Arg(List<KeyValuePair<string, Param>> args, string name, int position)
        {
            foreach (var a in args) if (a.Key == name) return a.Value.Value;
            var positional = args.Where(a => a.Key == null).ToList();
            return position < positional.Count ? positional[position].Value.Value : null;
        }

        /// <summary>EXEC / an RPC by name: sp_attach_db, or a procedure made with CREATE PROCEDURE.</summary>
        void Call(string proc, List<KeyValuePair<string, Param>> args, TdsWriter w, byte done)
        {
            // sp_attach_db is the only system procedure handled; any other, such as sp_detach_db,
            // ends in error 2812.
            if (proc == "sp_attach_db")
            {
                if (txDepth > 0) throw new SqlError(226, "sp_attach_db is not allowed within multi-statement transaction.");
                Release();
                catalog.Attach(Convert.ToString(Arg(args, "@dbname", 0)), Convert.ToString(Arg(args, "@filename1", 1)), Convert.ToString(Arg(args, "@filename2", 2)));
                w.Done(done, TdsWriter.More, 0);
                return;
            }
            string declared = null, body = null;
            try
            {
                using (var cmd = Connection().CreateCommand())
                {
                    // Procedures live in an ordinary table of the current database, so they travel
                    // with its backups and can be read by queries like any table.
                    cmd.CommandText = "SELECT parameters, body FROM sys_procedures WHERE name = @n";
                    cmd.Parameters.Add(new SqliteParameter("@n", proc));
                    using (var r = cmd.ExecuteReader()) if (r.Read()) { declared = r.GetString(0); body = r.GetString(1); }
                }
            }
            catch (SqliteException) { } // no procedure table yet
            if (body == null) throw new SqlError(2812, "Could not find stored procedure '" + proc + "'.");

            // bind the declared parameters: by name, else by position, else their default
            var bound = new Dictionary<string, Param>();
            var declaredParams = Sql.Significant(Sql.Tokenize(declared));
            int position = 0;
            foreach (List<Token> decl in SplitArgs(declaredParams, 0))
            {
                if (decl.Count == 0 || decl[0].Kind != Kind.Var) continue;
                string pname = decl[0].Text.ToLowerInvariant();
                int eq = decl.FindIndex(t => t.IsOp("="));
                string type = string.Concat(decl.Skip(1).Take((eq < 0 ? decl.Count : eq) - 1).Where(t => !t.Is("OUT") && !t.Is("OUTPUT")).Select(t => t.Value));
                int index = args.FindIndex(a => a.Key == pname);
                object value = index >= 0 ? args[index].Value.Value
                    : position < args.Count && args[position].Key == null ? args[position].Value.Value
                    : eq >= 0 ? ArgValue(decl.Skip(eq + 1).ToList()) : null;
                // The declared type only decides whether the value counts as text, and the value
                // is not converted to that type; a parameter with no argument and no default is
                // bound to null, whereas SQL Server refuses such a call with error 201.
                bound[pname] = new Param { Value = value, IsText = value is string || Sql.IsTextType(type) };
                position++;
            }
            List<Token> bodySig = Sql.Significant(Sql.Tokenize(body));
            if (bodySig.Count > 2 && bodySig[0].Is("BEGIN") && !bodySig[1].Is("TRAN") && !bodySig[1].Is("TRANSACTION") && bodySig.Last().Is("END"))
                body = body.Substring(bodySig[1].Pos, bodySig.Last().Pos - bodySig[1].Pos);
            Dictionary<string, Param> outer = parameters;
            parameters = bound;
            try { if (!RunText(body, w, done)) throw new Reported(); }
            finally { parameters = outer; }
        }

        /// <summary>CREATE/ALTER/DROP PROCEDURE: name, parameter list and body kept in the database's sys_procedures table.</summary>
        void Procedure(string statement, List<Token> sig, string verb)
        {
            int i = 2;
            while (i + 2 < sig.Count && sig[i + 1].IsOp(".")) i += 2;
            string name = sig[i].Value;
            SqliteConnection c = Connection();
            Catalog.Exec(c, "CREATE TABLE IF NOT EXISTS sys_procedures (name nvarchar(128) PRIMARY KEY COLLATE NOCASE, parameters ntext, body ntext)");
            bool exists;
            using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = "SELECT count(*) FROM sys_procedures WHERE name = @n";
                cmd.Parameters.Add(new SqliteParameter("@n", name));
                exists = Convert.ToInt64(cmd.ExecuteScalar()) > 0;
            }
            if (verb == "DROP")
            {
                if (!exists) throw new SqlError(3701, "Cannot drop the procedure '" + name + "', because it does not exist or you do not have permission.");
                Catalog.Exec(c, "DELETE FROM sys_procedures WHERE name = @a0", name);
                return;
            }
            if (exists && verb == "CREATE") throw new SqlError(2714, "There is already an object named '" + name + "' in the database.");
            int asAt = sig.FindIndex(i + 1, t => t.Is("AS") && t.Depth == 0);
            if (asAt < 0) throw new SqlError(156, "Incorrect syntax near the keyword 'PROCEDURE': AS is missing.");
            int nameEnd = sig[i].Pos + sig[i].Text.Length;
            string declared = statement.Substring(nameEnd, sig[asAt].Pos - nameEnd).Trim();
            if (declared.StartsWith("(") && declared.EndsWith(")")) declared = declared.Substring(1, declared.Length - 2);
            // INSERT OR REPLACE also lets ALTER PROCEDURE create a procedure that does not exist,
            // which SQL Server refuses.
            Catalog.Exec(c, "INSERT OR REPLACE INTO sys_procedures (name, parameters, body) VALUES (@a0, @a1, @a2)",
                         name, declared, statement.Substring(sig[asAt].Pos + 2).Trim());
        }
    }
}
