// Stand-in for Microsoft SQL Server, for this program's tests and local runs. It speaks the part of
// TDS 7.4 that Mono's System.Data.SqlClient uses and hands the work to SQLite.
// SqlRewrite.cs: splitting batches into statements and rewriting what SQLite spells differently
// from T-SQL, plus the SQLite functions that the rewritten text calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// Cuts T-SQL text into tokens that carry their parenthesis depth, and SplitBatch groups them
    /// into statements. Sql.Rewrite runs a Rewriter over one statement. FindColumnTypes, FindTop
    /// and FindConcat first mark tokens to drop, text to append after a token, and + signs to turn
    /// into ||. Emit then walks the tokens and writes SQLite text, renaming names and rebuilding
    /// function calls. When FindColumnTypes finds MIN/MAX/SUM/AVG/ISNULL/COALESCE columns, a second
    /// Rewriter emits a probe statement from the same tokens into the context. CreateTable and
    /// AlterTable build DDL plus triggers, and the rewritten text calls the SQLite functions that
    /// Functions.Register installs, so Register must run before that text is executed.
    /// </summary>
    enum Kind { Space, Comment, Str, Ident, Word, Number, Var, Op }

    class Token
    {
        public Kind Kind;
        public string Text;   // as written
        public string Value;  // string literal unescaped, identifier unquoted, word or variable as written
        public int Pos, Depth;
        public bool Is(string word) { return Kind == Kind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase); }
        public bool IsOp(string op) { return Kind == Kind.Op && Text == op; }
        public bool IsName { get { return Kind == Kind.Word || Kind == Kind.Ident; } }
        public string Upper { get { return Kind == Kind.Word ? Text.ToUpperInvariant() : ""; } }
    }

    /// <summary>What a rewrite needs to know of the session, and what it found out.</summary>
    class RewriteContext
    {
        public string CurrentDb;
        public Func<string, bool> IsTextParam = n => false;
        public Func<string, bool> IsTextColumn = n => false;
        public readonly List<string> Attach = new List<string>();         // other databases named in three-part names
        public readonly Dictionary<int, string> CastTypes = new Dictionary<int, string>(); // output column -> type SQL Server gives it
        public readonly HashSet<int> ProbeColumns = new HashSet<int>();  // output columns typed like a column of Probe
        public readonly HashSet<int> Unnamed = new HashSet<int>();       // output columns that are expressions with no alias
        public string Probe;
    }

    static class Sql
    {
        public static List<Token> Tokenize(string s)
        {
            var list = new List<Token>();
            int i = 0, depth = 0;
            while (i < s.Length)
            {
                int start = i;
                char c = s[i];
                var t = new Token { Pos = i };
                if (char.IsWhiteSpace(c))
                {
                    while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
                    t.Kind = Kind.Space;
                }
                else if (c == '-' && At(s, i + 1) == '-')
                {
                    while (i < s.Length && s[i] != '\n') i++;
                    t.Kind = Kind.Comment;
                }
                else if (c == '/' && At(s, i + 1) == '*')
                {
                    int end = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? s.Length : end + 2;
                    t.Kind = Kind.Comment;
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && At(s, i + 1) == '\''))
                {
                    if (c != '\'') i++;
                    var sb = new StringBuilder();
                    i++;
                    while (i < s.Length)
                    {
                        if (s[i] == '\'') { if (At(s, i + 1) == '\'') { sb.Append('\''); i += 2; continue; } i++; break; }
                        sb.Append(s[i++]);
                    }
                    t.Kind = Kind.Str; t.Value = sb.ToString();
                }
                else if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    var sb = new StringBuilder();
                    i++;
                    while (i < s.Length)
                    {
                        if (s[i] == close) { if (At(s, i + 1) == close) { sb.Append(close); i += 2; continue; } i++; break; }
                        sb.Append(s[i++]);
                    }
                    t.Kind = Kind.Ident; t.Value = sb.ToString();
                }
                else if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
                {
                    i++;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                    t.Kind = c == '@' ? Kind.Var : Kind.Word;
                }
                else if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(s, i + 1))))
                {
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '.' ||
                           ((s[i] == '+' || s[i] == '-') && (s[i - 1] == 'e' || s[i - 1] == 'E') && !s.Substring(start, i - start).StartsWith("0x", StringComparison.OrdinalIgnoreCase)))) i++;
                    t.Kind = Kind.Number;
                }
                else
                {
                    string two = i + 1 < s.Length ? s.Substring(i, 2) : "";
                    i += two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||" || two == "!<" || two == "!>" ? 2 : 1;
                    t.Kind = Kind.Op;
                }
                t.Text = s.Substring(start, i - start);
                if (t.Value == null) t.Value = t.Text;
                if (t.IsOp(")")) depth--;
                t.Depth = depth;
                if (t.IsOp("(")) depth++;
                list.Add(t);
            }
            return list;
        }

        static char At(string s, int i) { return i < s.Length ? s[i] : '\0'; }

        public static List<Token> Significant(List<Token> tokens)
        {
            return tokens.Where(t => t.Kind != Kind.Space && t.Kind != Kind.Comment).ToList();
        }

        static readonly Regex BlankLine = new Regex(@"\n[ \t\r]*\n");

        /// <summary>
        /// Splits a batch into statements: at semicolons, at lines holding only GO, at blank lines and
        /// where a statement keyword starts a new statement (T-SQL needs no separator between them).
        /// CREATE PROCEDURE/TRIGGER/VIEW/FUNCTION take the rest of their GO batch.
        /// </summary>
        public static List<string> SplitBatch(string sql)
        {
            var tokens = Tokenize(sql);
            var result = new List<string>();
            int start = -1, lastEnd = 0;
            bool whole = false, sawValues = false, sawSelect = false, sawSet = false;
            string first = null;
            Token prev = null;

            Action end = () =>
            {
                if (start >= 0) result.Add(sql.Substring(tokens[start].Pos, lastEnd - tokens[start].Pos).Trim());
                start = -1; whole = false; sawValues = sawSelect = sawSet = false; first = null; prev = null;
            };

            for (int i = 0; i < tokens.Count; i++)
            {
                Token t = tokens[i];
                if (t.Kind == Kind.Space || t.Kind == Kind.Comment)
                {
                    // A blank line between statements ends a statement here, while SQL Server does
                    // not split a batch at blank lines.
                    if (t.Kind == Kind.Space && !whole && t.Depth == 0 && BlankLine.IsMatch(t.Text)) end();
                    continue;
                }
                // GO is taken as a separator inside the batch, while SQL Server itself does not
                // accept GO as a statement and leaves it to client tools.
                if (t.Is("GO") && LineAlone(tokens, i)) { end(); continue; }
                if (t.IsOp(";") && t.Depth == 0 && !whole) { end(); continue; }
                if (start >= 0 && !whole && t.Depth == 0 && StartsStatement(tokens, i, first, prev, sawValues, sawSelect, sawSet)) end();
                if (start < 0)
                {
                    start = i; first = t.Upper;
                    Token next = NextSig(tokens, i);
                    whole = (first == "CREATE" || first == "ALTER") && next != null &&
                            new[] { "PROC", "PROCEDURE", "TRIGGER", "VIEW", "FUNCTION" }.Contains(next.Upper);
                }
                if (t.Depth == 0)
                {
                    if (t.Is("VALUES")) sawValues = true;
                    if (t.Is("SELECT")) sawSelect = true;
                    if (t.Is("SET")) sawSet = true;
                }
                prev = t;
                lastEnd = t.Pos + t.Text.Length;
            }
            end();
            return result;
        }

        static bool LineAlone(List<Token> tokens, int i)
        {
            bool before = i == 0 || (tokens[i - 1].Kind == Kind.Space && tokens[i - 1].Text.Contains("\n"));
            bool after = i == tokens.Count - 1 || (tokens[i + 1].Kind == Kind.Space && tokens[i + 1].Text.Contains("\n")) ||
                         (tokens[i + 1].Kind == Kind.Space && i + 1 == tokens.Count - 1) || tokens[i + 1].Kind == Kind.Comment;
            return before && after;
        }

        static Token NextSig(List<Token> tokens, int i)
        {
            for (int j = i + 1; j < tokens.Count; j++)
                if (tokens[j].Kind != Kind.Space && tokens[j].Kind != Kind.Comment) return tokens[j];
            return null;
        }

        static bool StartsStatement(List<Token> tokens, int i, string first, Token prev, bool sawValues, bool sawSelect, bool sawSet)
        {
            string w = tokens[i].Upper, p = prev == null ? "" : prev.Upper;
            Token next = NextSig(tokens, i);
            string n = next == null ? "" : next.Upper;
            if (first == "WITH" && prev != null && prev.IsOp(")") && (w == "SELECT" || w == "INSERT" || w == "UPDATE" || w == "DELETE")) return false;
            switch (w)
            {
                case "SELECT":
                    if (p == "UNION" || p == "ALL" || p == "EXCEPT" || p == "INTERSECT" || p == "AS") return false;
                    if (first == "INSERT" && !sawValues && !sawSelect) return false;
                    return true;
                case "INSERT": case "UPDATE": case "DELETE":
                    return p != "ON" && p != "FOR" && p != "AFTER" && p != "OF" && !(prev != null && prev.IsOp(","));
                case "SET":
                    if (first == "UPDATE" && !sawSet) return false;
                    return first != "ALTER" && p != "DELETE" && p != "UPDATE";
                case "CREATE": case "USE": case "EXEC": case "EXECUTE": case "TRUNCATE": case "DECLARE": case "PRINT":
                    return true;
                case "DROP":
                    return new[] { "TABLE", "VIEW", "INDEX", "PROC", "PROCEDURE", "DATABASE", "TRIGGER", "FUNCTION" }.Contains(n);
                case "ALTER":
                    return new[] { "TABLE", "VIEW", "INDEX", "PROC", "PROCEDURE", "DATABASE" }.Contains(n);
                case "BACKUP": case "RESTORE":
                    return new[] { "DATABASE", "LOG", "FILELISTONLY", "HEADERONLY", "VERIFYONLY" }.Contains(n);
                case "BEGIN":
                    return n == "TRAN" || n == "TRANSACTION";
                case "COMMIT": case "ROLLBACK":
                    return p != "WITH";
            }
            return false;
        }

        /// <summary>STUFF((SELECT 'sep' + expr FROM ... FOR XML PATH('')), 1, len(sep), ''): the values joined by sep, which SQLite's group_concat gives.</summary>
        static readonly Regex StuffForXmlPath = new Regex(@"STUFF\s*\(\s*\(\s*SELECT\s+'([^']*)'\s*\+\s*(.+?)\s+FROM\s+(.+?)\s+FOR\s+XML\s+PATH\s*\(\s*''\s*\)\s*\)\s*,\s*1\s*,\s*(\d+)\s*,\s*''\s*\)", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>Rewrites one statement (not CREATE TABLE) into SQLite's dialect.</summary>
        public static string Rewrite(string statement, RewriteContext ctx)
        {
            // FOR XML PATH in SQL Server writes &, < and > in the joined values as XML entities,
            // but group_concat joins them as they are. The rewrite happens only when the STUFF
            // length equals the separator's length, for example 2 for ', '.
            statement = StuffForXmlPath.Replace(statement, m => m.Groups[4].Value == m.Groups[1].Value.Length.ToString()
                ? "(SELECT group_concat(" + m.Groups[2].Value + ", '" + m.Groups[1].Value + "') FROM " + m.Groups[3].Value + ")" : m.Value);
            List<Token> tokens = Tokenize(statement);
            var r = new Rewriter(tokens, ctx);
            r.FindColumnTypes();
            r.FindTop();
            r.FindConcat();
            string sql = r.Emit(0, tokens.Count).Trim();
            if (ctx.ProbeColumns.Count > 0)
            {
                var probe = new Rewriter(tokens, ctx);
                probe.FindTop();
                probe.FindConcat();
                probe.DropAlso(r.ProbeDrop);
                ctx.Probe = probe.Emit(0, tokens.Count).Trim();
            }
            return sql;
        }

        /// <summary>CREATE TABLE in SQLite's terms: the statement, then a trigger per IDENTITY column that is not an integer key.</summary>
        public static List<string> CreateTable(string statement, RewriteContext ctx)
        {
            var r = new Rewriter(Tokenize(statement), ctx);
            return r.CreateTable();
        }

        /// <summary>ALTER TABLE: ADD column(s) become SQLite ADD COLUMN statements; added constraints and CHECK/NOCHECK are skipped (no statements).</summary>
        public static List<string> AlterTable(string statement, RewriteContext ctx)
        {
            var r = new Rewriter(Tokenize(statement), ctx);
            return r.AlterTable();
        }

        public static bool IsTextType(string type)
        {
            ColType t = ColType.FromDeclared(type);
            return t != null && t.Tds == ColType.NVARCHAR;
        }
    }

    /// <summary>Token-level rewriting of one statement.</summary>
    class Rewriter
    {
        public readonly List<Token> T;
        readonly RewriteContext ctx;
        readonly HashSet<int> drop = new HashSet<int>();
        readonly HashSet<int> concat = new HashSet<int>();
        readonly Dictionary<int, string> after = new Dictionary<int, string>();

        static readonly HashSet<string> StringFunctions = new HashSet<string> { "LTRIM", "RTRIM", "UPPER", "LOWER", "SUBSTRING", "REPLACE", "LEFT", "RIGHT", "STR", "CHAR", "NCHAR", "SPACE", "REPLICATE", "REVERSE" };

        public Rewriter(List<Token> tokens, RewriteContext context) { T = tokens; ctx = context; }

        int Next(int i) { for (int j = i + 1; j < T.Count; j++) if (T[j].Kind != Kind.Space && T[j].Kind != Kind.Comment) return j; return -1; }
        int Prev(int i) { for (int j = i - 1; j >= 0; j--) if (T[j].Kind != Kind.Space && T[j].Kind != Kind.Comment) return j; return -1; }
        bool IsOp(int i, string op) { return i >= 0 && T[i].IsOp(op); }
        bool IsWord(int i, string w) { return i >= 0 && T[i].Is(w); }

        int Close(int open)
        {
            for (int j = open + 1; j < T.Count; j++) if (T[j].IsOp(")") && T[j].Depth == T[open].Depth) return j;
            return T.Count - 1;
        }

        int Open(int close)
        {
            for (int j = close - 1; j >= 0; j--) if (T[j].IsOp("(") && T[j].Depth == T[close].Depth) return j;
            return 0;
        }

        /// <summary>The ranges of the comma-separated parts of [from, to) at the given depth.</summary>
        List<int[]> Split(int from, int to, int depth)
        {
            var parts = new List<int[]>();
            int s = from;
            for (int j = from; j < to; j++)
                if (T[j].IsOp(",") && T[j].Depth == depth) { parts.Add(new[] { s, j }); s = j + 1; }
            parts.Add(new[] { s, to });
            return parts;
        }

        string Raw(int from, int to)
        {
            var sb = new StringBuilder();
            for (int j = from; j < to; j++) sb.Append(T[j].Kind == Kind.Var ? T[j].Text.ToLowerInvariant() : T[j].Text);
            return sb.ToString().Trim();
        }

        /// <summary>The type named in CONVERT(type, ...) or CAST(... AS type), normalized: no brackets or spaces, lower case.</summary>
        string TypeText(int from, int to)
        {
            var sb = new StringBuilder();
            for (int j = from; j < to; j++) if (T[j].Kind != Kind.Space && T[j].Kind != Kind.Comment) sb.Append(T[j].Value);
            return sb.ToString().ToLowerInvariant();
        }

        int CastAs(int open, int close)
        {
            for (int j = close - 1; j > open; j--) if (T[j].Is("AS") && T[j].Depth == T[open].Depth + 1) return j;
            return -1;
        }

        static readonly Dictionary<string, string> FunctionTypes = new Dictionary<string, string>
        {
            { "DATEADD", "datetime" }, { "GETDATE", "datetime" }, { "SYSDATETIME", "datetime" },
            { "DATEDIFF", "int" }, { "DATEPART", "int" }, { "YEAR", "int" }, { "MONTH", "int" }, { "DAY", "int" }, { "LEN", "int" }, { "CHARINDEX", "int" },
        };
        static readonly HashSet<string> TypeOfFirstArgument = new HashSet<string> { "MIN", "MAX", "SUM", "AVG", "ISNULL", "COALESCE" };

        /// <summary>
        /// The types of output columns of the top SELECT that SQLite reports no declared type for but SQL Server
        /// would: a whole CAST/CONVERT keeps its target type, DATEADD/GETDATE give datetime, DATEDIFF/DATEPART/LEN
        /// give int, and MIN/MAX/SUM/AVG/ISNULL/COALESCE take the type of their first argument (found with a probe
        /// statement in which these calls are replaced by that argument).
        /// </summary>
        public void FindColumnTypes()
        {
            int s = Next(-1);
            if (s < 0 || !T[s].Is("SELECT")) return;
            int i = Next(s);
            if (IsWord(i, "DISTINCT") || IsWord(i, "ALL")) i = Next(i);
            if (IsWord(i, "TOP")) { i = Next(i); i = IsOp(i, "(") ? Next(Close(i)) : Next(i); }
            if (i < 0) return;
            int end = i;
            while (end < T.Count && !(T[end].Depth == 0 && (T[end].Is("FROM") || T[end].Is("INTO") || T[end].Is("WHERE") ||
                   T[end].Is("GROUP") || T[end].Is("ORDER") || T[end].Is("UNION") || T[end].Is("HAVING")))) end++;
            var items = Split(i, end, 0);
            if (items.Any(it => IsOp(Prev(it[1]), "*"))) return; // * makes item and column numbers differ
            for (int k = 0; k < items.Count; k++)
            {
                int f = Next(items[k][0] - 1), last = Prev(items[k][1]);
                if (f < 0 || f > last) continue;
                // [AS] alias at the end
                bool aliased = false;
                if (last > f && (T[last].IsName || T[last].Kind == Kind.Str) && !IsOp(Prev(last), "."))
                {
                    int before = Prev(last);
                    aliased = true;
                    if (T[before].Is("AS")) last = Prev(before);
                    else if (T[before].IsOp(")") || T[before].IsName || T[before].Kind == Kind.Str || T[before].Kind == Kind.Number) last = before;
                    else aliased = false;
                }
                bool columnName = true;
                for (int j = f; j <= last; j++) columnName &= T[j].IsName || T[j].IsOp(".") || T[j].Kind == Kind.Space || T[j].Kind == Kind.Comment;
                if (!aliased && !columnName) ctx.Unnamed.Add(k); // SQL Server names such a column ""
                bool probe = false;
                while (T[f].Kind == Kind.Word && IsOp(Next(f), "(") && Close(Next(f)) == last)
                {
                    int open = Next(f), close = last;
                    string name = T[f].Upper;
                    if (name == "CONVERT" || name == "CAST") { ctx.CastTypes[k] = CastType(f, open, close); break; }
                    if (FunctionTypes.TryGetValue(name, out string type)) { ctx.CastTypes[k] = type; break; }
                    if (!TypeOfFirstArgument.Contains(name)) break;
                    var args = Split(open + 1, close, T[open].Depth + 1);
                    ProbeDrop.Add(f); ProbeDrop.Add(open);
                    for (int j = args[0][1]; j <= close; j++) ProbeDrop.Add(j);
                    f = Next(open);
                    if (IsWord(f, "DISTINCT") || IsWord(f, "ALL")) { ProbeDrop.Add(f); f = Next(f); }
                    last = Prev(args[0][1]);
                    probe = true;
                }
                if (probe && !ctx.CastTypes.ContainsKey(k)) ctx.ProbeColumns.Add(k);
            }
        }

        /// <summary>Tokens to leave out of the probe statement (see FindColumnTypes).</summary>
        public readonly HashSet<int> ProbeDrop = new HashSet<int>();

        public void DropAlso(IEnumerable<int> tokens) { drop.UnionWith(tokens); }

        string CastType(int name, int open, int close)
        {
            if (T[name].Is("CAST"))
            {
                int asAt = CastAs(open, close);
                return asAt > 0 ? TypeText(asAt + 1, close) : null;
            }
            int comma = open + 1;
            while (comma < close && !(T[comma].IsOp(",") && T[comma].Depth == T[open].Depth + 1)) comma++;
            return TypeText(open + 1, comma);
        }

        /// <summary>TOP (n) / TOP n: removed, and LIMIT n added at the end of that SELECT.</summary>
        public void FindTop()
        {
            for (int s = 0; s < T.Count; s++)
            {
                if (!T[s].Is("SELECT")) continue;
                int top = Next(s);
                if (IsWord(top, "DISTINCT") || IsWord(top, "ALL")) top = Next(top);
                if (!IsWord(top, "TOP")) continue;
                int v = Next(top), last;
                string limit;
                if (IsOp(v, "(")) { last = Close(v); limit = Raw(v + 1, last); }
                else { last = v; limit = Raw(v, v + 1); }
                for (int j = top; j <= last; j++) drop.Add(j);
                int end = s + 1;
                while (end < T.Count && T[end].Depth >= T[s].Depth) end++;
                int at = Prev(end);
                after[at] = (after.TryGetValue(at, out string had) ? had : "") + " LIMIT " + limit;
            }
        }

        /// <summary>+ between strings becomes ||: an operand that is a string literal, a character parameter or column, or a string function.</summary>
        public void FindConcat()
        {
            for (int i = 0; i < T.Count; i++)
                if (T[i].IsOp("+") && (StringEnd(Prev(i)) || StringStart(Next(i)))) concat.Add(i);
        }

        bool StringEnd(int i)
        {
            if (i < 0) return false;
            Token t = T[i];
            if (t.Kind == Kind.Str) return true;
            if (t.Kind == Kind.Var) return ctx.IsTextParam(t.Text.ToLowerInvariant());
            if (t.IsName) return ctx.IsTextColumn(t.Value);
            if (t.IsOp(")"))
            {
                int open = Open(i), f = Prev(open);
                if (f >= 0 && T[f].Kind == Kind.Word) return StringFunction(f, open, i);
                return StringStart(Next(open));
            }
            return false;
        }

        bool StringStart(int i)
        {
            if (i < 0) return false;
            Token t = T[i];
            if (t.Kind == Kind.Str) return true;
            if (t.Kind == Kind.Var) return ctx.IsTextParam(t.Text.ToLowerInvariant());
            if (t.IsOp("(")) return StringStart(Next(i));
            if (!t.IsName) return false;
            int n = Next(i);
            if (t.Kind == Kind.Word && IsOp(n, "(")) return StringFunction(i, n, Close(n));
            while (IsOp(n, ".") && Next(n) >= 0 && T[Next(n)].IsName) { i = Next(n); n = Next(i); }
            return ctx.IsTextColumn(T[i].Value);
        }

        bool StringFunction(int name, int open, int close)
        {
            string f = T[name].Upper;
            if (StringFunctions.Contains(f)) return true;
            if (f == "CONVERT" || f == "CAST") return Sql.IsTextType(CastType(name, open, close));
            if (f == "ISNULL" || f == "COALESCE") return StringStart(Next(open));
            return false;
        }

        string Tail(int i) { return after.TryGetValue(i, out string s) ? s : ""; }

        /// <summary>The rewritten text of the tokens [from, to).</summary>
        public string Emit(int from, int to)
        {
            var sb = new StringBuilder();
            for (int i = from; i < to; i++)
            {
                if (drop.Contains(i)) { sb.Append(Tail(i)); continue; }
                Token t = T[i];
                int n = Next(i);
                switch (t.Kind)
                {
                    case Kind.Space: sb.Append(t.Text); break;
                    case Kind.Comment: sb.Append(' '); break;
                    case Kind.Str: sb.Append('\'').Append(t.Value.Replace("'", "''")).Append('\''); break;
                    case Kind.Var:
                        switch (t.Text.ToUpperInvariant())
                        {
                            case "@@IDENTITY": sb.Append("last_insert_rowid()"); break;
                            // SQLite's changes() counts only rows changed by INSERT, UPDATE or
                            // DELETE, while SQL Server also sets @@ROWCOUNT after a SELECT.
                            case "@@ROWCOUNT": sb.Append("changes()"); break;
                            default: sb.Append(t.Text.ToLowerInvariant()); break;
                        }
                        break;
                    case Kind.Op: sb.Append(concat.Contains(i) ? "||" : t.Text); break;
                    case Kind.Word when t.Is("CLUSTERED") || t.Is("NONCLUSTERED") || t.Is("ROWGUIDCOL"):
                        break;
                    // COLLATE and the collation name after it are dropped, so comparisons use the
                    // column's SQLite collation instead of the one named, unlike SQL Server.
                    case Kind.Word when t.Is("COLLATE") && n >= 0:
                        i = n; break;
                    case Kind.Word when t.Is("WITH") && IsOp(n, "("):
                        i = Close(n); break;
                    case Kind.Word when (t.Is("ON") || t.Is("TEXTIMAGE_ON")) && n >= 0 && T[n].Value.Equals("PRIMARY", StringComparison.OrdinalIgnoreCase) && !IsWord(Next(n), "KEY"):
                        i = n; break;
                    case Kind.Word when t.Is("NOT") && IsWord(n, "FOR") && IsWord(Next(n), "REPLICATION"):
                        i = Next(n); break;
                    case Kind.Word when t.Is("CURRENT_TIMESTAMP"):
                        sb.Append("getdate()"); break;
                    case Kind.Word when IsOp(n, "("):
                        i = Function(i, sb); break;
                    case Kind.Word: case Kind.Ident:
                        i = Name(i, sb); break;
                    default: sb.Append(t.Text); break;
                }
                sb.Append(Tail(i));
            }
            return sb.ToString();
        }

        /// <summary>A dotted name: dbo. dropped, this database's name dropped, the catalog names pointed at master's views.</summary>
        int Name(int i, StringBuilder sb)
        {
            var parts = new List<int> { i };
            int j = i;
            while (true)
            {
                int dot = Next(j);
                if (!IsOp(dot, ".")) break;
                int n = Next(dot);
                if (IsOp(n, ".")) { parts.Add(-1); j = dot; continue; }
                if (n >= 0 && T[n].IsName) { parts.Add(n); j = n; continue; }
                break;
            }
            var v = parts.Select(p => p < 0 ? "" : T[p].Value.ToLowerInvariant()).ToList();
            int count = v.Count;
            string last = v[count - 1];
            Func<int, string> join = from => string.Join(".", parts.Skip(from).Select(p => T[p].Text));
            if (last == "sysdatabases" && v.Take(count - 1).All(x => x == "" || x == "master" || x == "dbo" || x == "sys"))
                sb.Append("sysmaster.sysdatabases");
            else if (count >= 2 && v[count - 2] == "sys" && (last == "databases" || last == "master_files") && (count == 2 || v[0] == "master"))
                sb.Append("sysmaster.sys_" + last);
            else if (count == 1)
                sb.Append(T[i].Text);
            else if (v[0] == "dbo")
                sb.Append(join(1));
            else if (count >= 3)
            {
                string db = T[parts[0]].Value;
                if (db.Equals(ctx.CurrentDb, StringComparison.OrdinalIgnoreCase)) sb.Append(join(2));
                else if (v[0] == "master") sb.Append("sysmaster.").Append(join(2));
                else { ctx.Attach.Add(db); sb.Append('[').Append(db).Append("].").Append(join(2)); }
            }
            else sb.Append(join(0));
            return j;
        }

        /// <summary>A function call: T-SQL functions renamed or rebuilt, others kept with their arguments rewritten.</summary>
        int Function(int i, StringBuilder sb)
        {
            int open = Next(i), close = Close(open);
            var args = Split(open + 1, close, T[open].Depth + 1);
            Func<int, string> A = k => k < args.Count ? Emit(args[k][0], args[k][1]).Trim() : "NULL";
            string name = T[i].Upper;
            switch (name)
            {
                // SQL Server gives ISNULL the type of its first argument, so a longer replacement
                // is cut to that length, but ifnull returns the second argument unchanged.
                case "ISNULL": sb.Append("ifnull(").Append(A(0)).Append(", ").Append(A(1)).Append(')'); break;
                case "LEN": sb.Append("length(rtrim(").Append(A(0)).Append("))"); break;
                case "SUBSTRING": sb.Append("substr(").Append(Emit(open + 1, close)).Append(')'); break;
                // A third argument, the start position, is not passed on, so the search always
                // starts at the first character, unlike SQL Server's CHARINDEX.
                case "CHARINDEX": sb.Append("instr(").Append(A(1)).Append(", ").Append(A(0)).Append(')'); break;
                case "GETDATE": case "SYSDATETIME": sb.Append("getdate()"); break;
                case "SCOPE_IDENTITY": sb.Append("last_insert_rowid()"); break;
                // Any argument is ignored and the current database's name is returned, while SQL
                // Server's DB_NAME(id) names the database with that id.
                case "DB_NAME": sb.Append('\'').Append(ctx.CurrentDb.Replace("'", "''")).Append('\''); break;
                case "CONVERT":
                    sb.Append("tsql_convert('").Append(TypeText(args[0][0], args[0][1])).Append("', ").Append(A(1));
                    if (args.Count > 2) sb.Append(", ").Append(A(2));
                    sb.Append(')');
                    break;
                case "CAST":
                    int asAt = CastAs(open, close);
                    if (asAt < 0) goto default;
                    sb.Append("tsql_convert('").Append(TypeText(asAt + 1, close)).Append("', ").Append(Emit(open + 1, asAt).Trim()).Append(')');
                    break;
                case "DATEADD": case "DATEDIFF": case "DATEPART":
                    sb.Append(name.ToLowerInvariant()).Append("('").Append(TypeText(args[0][0], args[0][1])).Append("'");
                    for (int k = 1; k < args.Count; k++) sb.Append(", ").Append(A(k));
                    sb.Append(')');
                    break;
                case "YEAR": case "MONTH": case "DAY":
                    sb.Append("datepart('").Append(name.ToLowerInvariant()).Append("', ").Append(A(0)).Append(')');
                    break;
                default:
                    sb.Append(T[i].Text).Append('(').Append(Emit(open + 1, close)).Append(')');
                    break;
            }
            return close;
        }

        // ---- CREATE TABLE / ALTER TABLE ----

        /// <summary>The name after TABLE, rewritten like any dotted name.</summary>
        string TableName()
        {
            int t = 0;
            while (!T[t].Is("TABLE")) t++;
            var sb = new StringBuilder();
            Name(Next(t), sb);
            return sb.ToString();
        }

        public List<string> CreateTable()
        {
            int open = 0;
            while (open < T.Count && !(T[open].IsOp("(") && T[open].Depth == 0)) open++;
            string table = TableName();
            int close = Close(open);
            var items = Split(open + 1, close, 1);

            // a table PRIMARY KEY on one column, for the IDENTITY rule
            string pkColumn = null;
            int pkItem = -1;
            for (int k = 0; k < items.Count; k++)
            {
                int f = Next(items[k][0] - 1);
                if (IsWord(f, "CONSTRAINT")) f = Next(Next(f));
                if (!IsWord(f, "PRIMARY")) continue;
                int p = Next(Next(f));
                while (p >= 0 && !IsOp(p, "(")) p = Next(p);
                var cols = Split(p + 1, Close(p), T[p].Depth + 1);
                if (cols.Count == 1) { pkColumn = T[Next(cols[0][0] - 1)].Value; pkItem = k; }
            }

            var outItems = new List<string>();
            var statements = new List<string>();
            for (int k = 0; k < items.Count; k++)
            {
                int f = Next(items[k][0] - 1);
                if (f < 0 || f >= items[k][1]) continue;
                if (IsWord(f, "CONSTRAINT") || IsWord(f, "PRIMARY") || IsWord(f, "UNIQUE") || IsWord(f, "FOREIGN") || IsWord(f, "CHECK"))
                {
                    if (k != pkItem || !IdentityKey(items, pkColumn)) outItems.Add(Emit(items[k][0], items[k][1]).Trim());
                    continue;
                }
                outItems.Add(ColumnDef(items[k][0], items[k][1], pkColumn, table, statements));
            }
            statements.Insert(0, "CREATE TABLE " + table + " (\n  " + string.Join(",\n  ", outItems) + "\n)");
            return statements;
        }

        bool IdentityKey(List<int[]> items, string pkColumn)
        {
            foreach (var it in items)
            {
                int f = Next(it[0] - 1);
                if (f < 0 || !T[f].Value.Equals(pkColumn, StringComparison.OrdinalIgnoreCase)) continue;
                return IsIntegerIdentity(f, it[1]);
            }
            return false;
        }

        bool IsIntegerIdentity(int name, int end)
        {
            int type = Next(name);
            bool integer = type >= 0 && (T[type].Value.Equals("int", StringComparison.OrdinalIgnoreCase) || T[type].Value.Equals("integer", StringComparison.OrdinalIgnoreCase));
            bool identity = false;
            for (int j = name; j < end; j++) identity |= T[j].Is("IDENTITY");
            return integer && identity;
        }

        /// <summary>One column: the declared type kept as written (max as 2147483647), IDENTITY turned into an
        /// INTEGER PRIMARY KEY AUTOINCREMENT or a trigger, COLLATE replaced by NOCASE on character columns.</summary>
        string ColumnDef(int from, int to, string pkColumn, string table, List<string> statements)
        {
            int name = Next(from - 1);
            int type = Next(name);
            string colName = T[name].Text;
            if (type < 0 || type >= to || T[type].Is("AS")) return Emit(from, to).Trim();
            int typeEnd = type + 1;
            string typeText = T[type].Value;
            int paren = Next(type);
            if (IsOp(paren, "(") && paren < to)
            {
                typeEnd = Close(paren) + 1;
                typeText += "(" + TypeText(paren + 1, typeEnd - 1).Replace("max", "2147483647") + ")";
            }
            bool inlinePk = false, identity = false;
            for (int j = typeEnd; j < to; j++)
            {
                if (T[j].Is("IDENTITY"))
                {
                    identity = true; drop.Add(j);
                    int p = Next(j);
                    // The seed and increment are dropped, so keys count 1, 2, 3… from rowid, while
                    // SQL Server's IDENTITY(100, 5) would give 100, 105, 110.
                    if (IsOp(p, "(")) for (int q = p; q <= Close(p); q++) drop.Add(q);
                }
                if (T[j].Is("PRIMARY")) inlinePk = true;
            }
            bool key = inlinePk || T[name].Value.Equals(pkColumn, StringComparison.OrdinalIgnoreCase);
            if (identity && key && IsIntegerIdentity(name, to))
                return colName + " INTEGER PRIMARY KEY AUTOINCREMENT";
            if (identity)
            {
                for (int j = typeEnd; j < to; j++)
                    if (T[j].Is("NOT") && IsWord(Next(j), "NULL")) { drop.Add(j); drop.Add(Next(j)); }
                string trigger = "[" + (table + "_" + T[name].Value).Replace("[", "").Replace("]", "").Replace(".", "_") + "_identity]";
                statements.Add("CREATE TRIGGER " + trigger + " AFTER INSERT ON " + table + " FOR EACH ROW WHEN NEW." + colName +
                               " IS NULL BEGIN UPDATE " + table + " SET " + colName + " = NEW.rowid WHERE rowid = NEW.rowid; END");
            }
            string rest = Emit(typeEnd, to).Trim();
            // Every character column compares case-insensitively whatever collation was declared,
            // while in SQL Server the declared or database collation may be case-sensitive.
            return colName + " " + typeText + (rest.Length > 0 ? " " + rest : "") + (Sql.IsTextType(typeText) ? " COLLATE NOCASE" : "");
        }

        public List<string> AlterTable()
        {
            var result = new List<string>();
            int add = 0;
            while (add < T.Count && !(T[add].Depth == 0 && T[add].Is("ADD"))) add++;
            int f = Next(add);
            if (add >= T.Count || f < 0 || IsWord(f, "CONSTRAINT") || IsWord(f, "PRIMARY") || IsWord(f, "FOREIGN") ||
                IsWord(f, "UNIQUE") || IsWord(f, "CHECK") || IsWord(f, "DEFAULT"))
            {
                // Added constraints and CHECK/NOCHECK give no statement, so those constraints are
                // never enforced, unlike in SQL Server.
                bool constraintOnly = add < T.Count || T.Any(t => t.Is("CHECK") || t.Is("NOCHECK"));
                if (!constraintOnly) result.Add(Emit(0, T.Count).Trim());
                return result;
            }
            string table = TableName();
            var triggers = new List<string>();
            foreach (var col in Split(add + 1, T.Count, 0))
                result.Add("ALTER TABLE " + table + " ADD COLUMN " + ColumnDef(col[0], col[1], null, table, triggers));
            result.AddRange(triggers);
            return result;
        }
    }

    /// <summary>The SQLite functions that rewritten statements call.</summary>
    static class Functions
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Register()
        {
            foreach (Type t in new[] { typeof(TsqlConvert), typeof(GetDate), typeof(DateAdd), typeof(DateDiff), typeof(DatePart) })
                SqliteFunction.RegisterFunction(t);
        }

        static DateTime? Date(object v) { return Values.ToDateTime(v is DBNull ? null : v); }

        static readonly Dictionary<string, string> Parts = new Dictionary<string, string>
        {
            { "year", "year" }, { "yy", "year" }, { "yyyy", "year" }, { "quarter", "quarter" }, { "qq", "quarter" }, { "q", "quarter" },
            { "month", "month" }, { "mm", "month" }, { "m", "month" }, { "dayofyear", "dayofyear" }, { "dy", "dayofyear" }, { "y", "dayofyear" },
            { "day", "day" }, { "dd", "day" }, { "d", "day" }, { "week", "week" }, { "wk", "week" }, { "ww", "week" },
            { "weekday", "weekday" }, { "dw", "weekday" }, { "w", "weekday" }, { "hour", "hour" }, { "hh", "hour" },
            { "minute", "minute" }, { "mi", "minute" }, { "n", "minute" }, { "second", "second" }, { "ss", "second" }, { "s", "second" },
            { "millisecond", "millisecond" }, { "ms", "millisecond" },
        };

        static string Part(object p) { string s = Convert.ToString(p, Inv).ToLowerInvariant(); return Parts.TryGetValue(s, out string v) ? v : s; }

        [SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
        class GetDate : SqliteFunction
        {
            public override object Invoke(object[] a) { return Values.DateText(DateTime.Now); }
        }

        [SqliteFunction(Name = "dateadd", Arguments = 3, FuncType = FunctionType.Scalar)]
        class DateAdd : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                DateTime? d = Date(a[2]);
                double? n = Values.ToDouble(a[1] is DBNull ? null : a[1]);
                if (d == null || n == null) return null;
                int k = (int)Math.Truncate(n.Value);
                DateTime v = d.Value;
                switch (Part(a[0]))
                {
                    case "year": v = v.AddYears(k); break;
                    case "quarter": v = v.AddMonths(3 * k); break;
                    case "month": v = v.AddMonths(k); break;
                    case "week": v = v.AddDays(7 * k); break;
                    case "hour": v = v.AddHours(k); break;
                    case "minute": v = v.AddMinutes(k); break;
                    case "second": v = v.AddSeconds(k); break;
                    case "millisecond": v = v.AddMilliseconds(k); break;
                    default: v = v.AddDays(k); break;
                }
                return Values.DateText(v);
            }
        }

        [SqliteFunction(Name = "datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
        class DateDiff : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                DateTime? x = Date(a[1]), y = Date(a[2]);
                if (x == null || y == null) return null;
                DateTime s = x.Value, e = y.Value;
                switch (Part(a[0]))
                {
                    case "year": return (long)(e.Year - s.Year);
                    case "quarter": return (long)((e.Year * 4 + (e.Month - 1) / 3) - (s.Year * 4 + (s.Month - 1) / 3));
                    case "month": return (long)((e.Year * 12 + e.Month) - (s.Year * 12 + s.Month));
                    case "week": return (long)((e.Date.AddDays(-(int)e.DayOfWeek) - s.Date.AddDays(-(int)s.DayOfWeek)).Days / 7);
                    case "hour": return Units(s, e, TimeSpan.TicksPerHour);
                    case "minute": return Units(s, e, TimeSpan.TicksPerMinute);
                    case "second": return Units(s, e, TimeSpan.TicksPerSecond);
                    case "millisecond": return Units(s, e, TimeSpan.TicksPerMillisecond);
                    default: return (long)(e.Date - s.Date).Days;
                }
            }
            // boundaries crossed, as SQL Server counts them
            static long Units(DateTime s, DateTime e, long unit) { return e.Ticks / unit - s.Ticks / unit; }
        }

        [SqliteFunction(Name = "datepart", Arguments = 2, FuncType = FunctionType.Scalar)]
        class DatePart : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                DateTime? x = Date(a[1]);
                if (x == null) return null;
                DateTime d = x.Value;
                switch (Part(a[0]))
                {
                    case "year": return (long)d.Year;
                    case "quarter": return (long)((d.Month - 1) / 3 + 1);
                    case "month": return (long)d.Month;
                    case "dayofyear": return (long)d.DayOfYear;
                    case "week": return (long)((d.DayOfYear - 1 + (int)new DateTime(d.Year, 1, 1).DayOfWeek) / 7 + 1);
                    // Sunday is always 1 here, as in SQL Server only while DATEFIRST is 7, and
                    // week numbers above assume the same Sunday start.
                    case "weekday": return (long)d.DayOfWeek + 1;
                    case "hour": return (long)d.Hour;
                    case "minute": return (long)d.Minute;
                    case "second": return (long)d.Second;
                    case "millisecond": return (long)d.Millisecond;
                    default: return (long)d.Day;
                }
            }
        }

        static readonly Dictionary<int, string> Styles = new Dictionary<int, string>
        {
            { 1, "MM/dd/yy" }, { 101, "MM/dd/yyyy" }, { 3, "dd/MM/yy" }, { 103, "dd/MM/yyyy" }, { 4, "dd.MM.yy" }, { 104, "dd.MM.yyyy" },
            { 5, "dd-MM-yy" }, { 105, "dd-MM-yyyy" }, { 10, "MM-dd-yy" }, { 110, "MM-dd-yyyy" }, { 11, "yy/MM/dd" }, { 111, "yyyy/MM/dd" },
            { 12, "yyMMdd" }, { 112, "yyyyMMdd" }, { 8, "HH:mm:ss" }, { 108, "HH:mm:ss" }, { 20, "yyyy-MM-dd HH:mm:ss" }, { 120, "yyyy-MM-dd HH:mm:ss" },
            { 21, "yyyy-MM-dd HH:mm:ss.fff" }, { 121, "yyyy-MM-dd HH:mm:ss.fff" }, { 23, "yyyy-MM-dd" }, { 126, "yyyy-MM-ddTHH:mm:ss.fff" },
        };

        /// <summary>tsql_convert(type, value[, style]): CONVERT and CAST with SQL Server's target types.</summary>
        [SqliteFunction(Name = "tsql_convert", Arguments = -1, FuncType = FunctionType.Scalar)]
        class TsqlConvert : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                object v = a.Length > 1 && !(a[1] is DBNull) ? a[1] : null;
                if (v == null) return null;
                string type = Convert.ToString(a[0], Inv);
                int paren = type.IndexOf('(');
                string name = paren < 0 ? type : type.Substring(0, paren);
                string[] args = paren < 0 ? new string[0] : type.Substring(paren + 1).TrimEnd(')').Split(',');
                int style = a.Length > 2 && a[2] is long st ? (int)st : 0;
                try
                {
                    switch (name)
                    {
                        case "int": case "integer": case "bigint": case "smallint": case "tinyint":
                            if (v is double dv) return (long)Math.Truncate(dv);
                            return Values.ToLong(v);
                        case "bit":
                            if (v is string sb && bool.TryParse(sb.Trim(), out bool b)) return b ? 1L : 0L;
                            long? l = Values.ToLong(v);
                            return l == null ? null : (object)(l.Value != 0 ? 1L : 0L);
                        case "float": case "real": case "double":
                            return Values.ToDouble(v);
                        case "decimal": case "numeric": case "money": case "smallmoney":
                            decimal? m = Values.ToDecimal(v);
                            int scale = name.EndsWith("money") ? 4 : args.Length > 1 && int.TryParse(args[1], out int sc) ? sc : 0;
                            // The value is rounded to the scale, half away from zero, but returned
                            // as a double, while SQL Server returns an exact decimal.
                            return m == null ? null : (object)(double)Math.Round(m.Value, scale, MidpointRounding.AwayFromZero);
                        case "datetime": case "smalldatetime": case "datetime2": case "date":
                            DateTime? d = null;
                            if (v is string ds && Styles.TryGetValue(style, out string f))
                            {
                                string loose = f.Replace("MM", "M").Replace("dd", "d");
                                if (DateTime.TryParseExact(ds.Trim(), loose, Inv, DateTimeStyles.None, out DateTime pd) ||
                                    DateTime.TryParseExact(ds.Replace(" ", ""), loose, Inv, DateTimeStyles.None, out pd)) d = pd;
                            }
                            if (d == null) d = Values.ToDateTime(v);
                            if (d == null) return null;
                            return Values.DateText(name == "date" ? d.Value.Date : d.Value);
                        case "char": case "varchar": case "nchar": case "nvarchar": case "text": case "ntext": case "sysname":
                            string s = style != 0 && Styles.TryGetValue(style, out string fmt) && Values.ToDateTime(v) is DateTime dt
                                ? dt.ToString(fmt, Inv) : Values.ToText(v);
                            int len = args.Length > 0 && int.TryParse(args[0], out int n) ? n : args.Length > 0 ? int.MaxValue : 30;
                            return s.Length > len ? s.Substring(0, len) : s;
                        case "uniqueidentifier":
                            Guid? g = Values.ToGuid(v);
                            return g == null ? null : g.Value.ToString();
                        case "binary": case "varbinary": case "image":
                            return v as byte[] ?? Encoding.Unicode.GetBytes(Values.ToText(v));
                    }
                }
                catch (OverflowException) { return null; }
                // A type name not listed above returns the value unchanged, while SQL Server
                // rejects a type it does not know.
                return v;
            }
        }
    }
}
