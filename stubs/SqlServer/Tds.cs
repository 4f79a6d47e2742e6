// Stand-in for Microsoft SQL Server, for this program's tests and local runs. It speaks the part of
// TDS 7.4 that Mono's System.Data.SqlClient uses and hands the work to SQLite.
// Tds.cs: packets, the tokens of a reply, and the data types on the wire (MS-TDS).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>One client message: the payloads of its packets joined.</summary>
    class TdsMessage
    {
        /// <summary>
        /// Bytes 4 and 5 of each header this writes, the SPID, stay zero, whereas SQL Server fills
        /// them with the session's process id.
        /// </summary>
        public byte Type;
        public byte Status;
        public byte[] Data;

        /// <summary>Reads packets up to the one whose status has bit 0x01 (end of message); null at end of stream.</summary>
        public static TdsMessage Read(Stream s)
        {
            TdsMessage m = null;
            var data = new MemoryStream();
            while (true)
            {
                byte[] header = ReadExact(s, 8);
                if (header == null) return null;
                if (m == null) m = new TdsMessage { Type = header[0], Status = header[1] };
                int length = (header[2] << 8) | header[3];
                byte[] body = ReadExact(s, length - 8);
                if (body == null) return null;
                data.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) break;
            }
            m.Data = data.ToArray();
            return m;
        }

        static byte[] ReadExact(Stream s, int count)
        {
            var buffer = new byte[count];
            int done = 0;
            while (done < count)
            {
                int n = s.Read(buffer, done, count - done);
                if (n <= 0) return null;
                done += n;
            }
            return buffer;
        }

        /// <summary>Sends a reply (packet type 0x04) split into packets of at most packetSize bytes.</summary>
        public static void Send(Stream s, byte[] payload, int packetSize)
        {
            int room = packetSize - 8, offset = 0;
            byte packetId = 1;
            do
            {
                int n = Math.Min(room, payload.Length - offset);
                bool last = offset + n == payload.Length;
                var packet = new byte[n + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                packet[6] = packetId++;
                Buffer.BlockCopy(payload, offset, packet, 8, n);
                s.Write(packet, 0, packet.Length);
                offset += n;
            } while (offset < payload.Length);
            s.Flush();
        }
    }

    /// <summary>An error to be answered with an ERROR token.</summary>
    class SqlError : Exception
    {
        public readonly int Number;
        public SqlError(int number, string message) : base(message) { Number = number; }
    }

    /// <summary>A column of a result: its name and wire type.</summary>
    class Column
    {
        public string Name;
        public ColType Type;
        public Column(string name, ColType type) { Name = name; Type = type; }
    }

    /// <summary>The wire types the stand-in answers with, and their encoding.</summary>
    class ColType
    {
        public const byte INTN = 0x26, BITN = 0x68, FLTN = 0x6D, MONEYN = 0x6E, DATETIMN = 0x6F,
            DECIMALN = 0x6A, GUID = 0x24, NVARCHAR = 0xE7, BIGVARBINARY = 0xA5;
        // SQL_Latin1_General_CP1_CI_AS
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        public byte Tds;
        public int Size;          // bytes; -1 = max (sent as PLP)
        public byte Precision, Scale;

        public static ColType Int(int size) { return new ColType { Tds = INTN, Size = size }; }
        public static ColType Text(int chars) { return new ColType { Tds = NVARCHAR, Size = chars < 0 || chars > 4000 ? -1 : chars * 2 }; }
        public static ColType Binary(int size) { return new ColType { Tds = BIGVARBINARY, Size = size < 0 || size > 8000 ? -1 : size }; }
        public static ColType Decimal(int p, int s) { return new ColType { Tds = DECIMALN, Precision = (byte)p, Scale = (byte)s, Size = p <= 9 ? 5 : p <= 19 ? 9 : p <= 28 ? 13 : 17 }; }

        /// <summary>The wire type for a declared SQL Server type name (as kept by SQLite), or null when unknown.</summary>
        public static ColType FromDeclared(string declared)
        {
            if (string.IsNullOrEmpty(declared)) return null;
            string t = declared.ToLowerInvariant().Replace("[", "").Replace("]", "").Replace(" ", "");
            string name = t, args = null;
            int paren = t.IndexOf('(');
            if (paren >= 0) { name = t.Substring(0, paren); args = t.Substring(paren + 1).TrimEnd(')'); }
            string[] a = args == null ? new string[0] : args.Split(',');
            int n = a.Length > 0 && a[0] != "max" && int.TryParse(a[0], out int v) ? v : (a.Length > 0 ? -1 : 4000);
            switch (name)
            {
                case "int": case "integer": return Int(4);
                case "bigint": return Int(8);
                case "smallint": return Int(2);
                case "tinyint": return Int(1);
                case "bit": return new ColType { Tds = BITN, Size = 1 };
                case "float": case "double": return new ColType { Tds = FLTN, Size = 8 };
                case "real": return new ColType { Tds = FLTN, Size = 4 };
                case "decimal": case "numeric":
                    return Decimal(a.Length > 0 ? Math.Max(1, Math.Min(38, n)) : 18, a.Length > 1 && int.TryParse(a[1], out int s) ? s : 0);
                // smallmoney is answered in the 8-byte money form here, whereas SQL Server sends
                // smallmoney as MONEYN of length 4.
                case "money": case "smallmoney": return new ColType { Tds = MONEYN, Size = 8 };
                // char and varchar are answered as NVARCHAR in UTF-16 here, whereas SQL Server
                // sends them as BIGVARCHAR in the column's code page.
                case "char": case "varchar": case "nchar": case "nvarchar": case "sysname": return Text(n);
                // SQL Server sends text, ntext and xml columns as their own TEXT, NTEXT and XML
                // types; here they go out as nvarchar(max) in PLP form.
                case "text": case "ntext": case "xml": return Text(-1);
                // date, smalldatetime and datetime2 all go out as 8-byte datetime here, with
                // datetime's range and 1/300 s steps, whereas SQL Server sends DATEN, 4-byte
                // DATETIMN and DATETIME2N.
                case "datetime": case "smalldatetime": case "date": case "datetime2": return new ColType { Tds = DATETIMN, Size = 8 };
                case "binary": case "varbinary": return Binary(a.Length > 0 ? n : 8000);
                case "image": return Binary(-1);
                // SQL Server sends timestamp and rowversion as BIGBINARY of length 8; here they
                // are BIGVARBINARY of length 8.
                case "timestamp": case "rowversion": return Binary(8);
                case "uniqueidentifier": return new ColType { Tds = GUID, Size = 16 };
            }
            return null;
        }

        /// <summary>The wire type for a column with no declared type, from the values it holds.</summary>
        public static ColType FromValues(IEnumerable<object> values)
        {
            bool any = false, text = false, blob = false, real = false, wide = false, longText = false;
            foreach (object v in values)
            {
                if (v == null || v is DBNull) continue;
                any = true;
                if (v is string str) { text = true; longText |= str.Length > 4000; }
                else if (v is byte[]) blob = true;
                else if (v is double || v is float || v is decimal) real = true;
                else if (v is long l) wide |= l < int.MinValue || l > int.MaxValue;
            }
            if (!any || text) return Text(longText ? -1 : 4000);
            if (blob) return Binary(8000);
            if (real) return new ColType { Tds = FLTN, Size = 8 };
            return Int(wide ? 8 : 4);
        }

        public void WriteInfo(BinaryWriter w)
        {
            w.Write(Tds);
            switch (Tds)
            {
                case DECIMALN: w.Write((byte)Size); w.Write(Precision); w.Write(Scale); break;
                case NVARCHAR: w.Write((ushort)(Size < 0 ? 0xFFFF : Size)); w.Write(Collation); break;
                case BIGVARBINARY: w.Write((ushort)(Size < 0 ? 0xFFFF : Size)); break;
                default: w.Write((byte)Size); break;
            }
        }

        /// <summary>Writes one value of this type, converting what SQLite gave.</summary>
        public void WriteValue(BinaryWriter w, object v)
        {
            if (v is DBNull) v = null;
            try
            {
                switch (Tds)
                {
                    case INTN:
                        long? l = Values.ToLong(v);
                        if (l == null) { w.Write((byte)0); return; }
                        w.Write((byte)Size);
                        if (Size == 1) w.Write((byte)l.Value);
                        else if (Size == 2) w.Write((short)l.Value);
                        else if (Size == 4) w.Write((int)l.Value);
                        else w.Write(l.Value);
                        return;
                    case BITN:
                        long? b = Values.ToLong(v);
                        if (b == null) { w.Write((byte)0); return; }
                        w.Write((byte)1); w.Write((byte)(b.Value != 0 ? 1 : 0));
                        return;
                    case FLTN:
                        double? d = Values.ToDouble(v);
                        if (d == null) { w.Write((byte)0); return; }
                        w.Write((byte)Size);
                        if (Size == 4) w.Write((float)d.Value); else w.Write(d.Value);
                        return;
                    case MONEYN:
                        decimal? m = Values.ToDecimal(v);
                        if (m == null) { w.Write((byte)0); return; }
                        long money = (long)Math.Round(m.Value * 10000m);
                        w.Write((byte)8); w.Write((int)(money >> 32)); w.Write((int)money);
                        return;
                    case DECIMALN:
                        decimal? dec = Values.ToDecimal(v);
                        if (dec == null) { w.Write((byte)0); return; }
                        WriteDecimal(w, dec.Value);
                        return;
                    case DATETIMN:
                        DateTime? dt = Values.ToDateTime(v);
                        if (dt == null) { w.Write((byte)0); return; }
                        WriteDateTime(w, dt.Value);
                        return;
                    case GUID:
                        Guid? g = Values.ToGuid(v);
                        if (g == null) { w.Write((byte)0); return; }
                        w.Write((byte)16); w.Write(g.Value.ToByteArray());
                        return;
                    case NVARCHAR:
                        string str = Values.ToText(v);
                        WriteBytes(w, str == null ? null : Encoding.Unicode.GetBytes(str));
                        return;
                    case BIGVARBINARY:
                        WriteBytes(w, v == null ? null : v as byte[] ?? Encoding.UTF8.GetBytes(Values.ToText(v)));
                        return;
                }
            }
            catch (OverflowException) { }
            throw new SqlError(8115, "Arithmetic overflow error converting a value to the column's data type.");
        }

        void WriteBytes(BinaryWriter w, byte[] bytes)
        {
            if (Size >= 0)
            {
                w.Write((ushort)(bytes == null ? 0xFFFF : bytes.Length));
                if (bytes != null) w.Write(bytes);
                return;
            }
            if (bytes == null) { w.Write(ulong.MaxValue); return; }
            w.Write((ulong)bytes.Length);
            if (bytes.Length > 0) { w.Write((uint)bytes.Length); w.Write(bytes); }
            w.Write((uint)0);
        }

        void WriteDecimal(BinaryWriter w, decimal value)
        {
            decimal rounded = Math.Round(value, Math.Min((int)Scale, 28), MidpointRounding.AwayFromZero);
            decimal scaled = Math.Abs(rounded);
            for (int i = 0; i < Scale; i++) scaled *= 10m;
            int[] bits = decimal.GetBits(decimal.Truncate(scaled));
            var magnitude = new byte[16];
            for (int i = 0; i < 3; i++) BitConverter.GetBytes(bits[i]).CopyTo(magnitude, i * 4);
            w.Write((byte)Size);
            w.Write((byte)(rounded < 0 ? 0 : 1));
            w.Write(magnitude, 0, Size - 1);
        }

        static readonly DateTime Base1900 = new DateTime(1900, 1, 1);

        static void WriteDateTime(BinaryWriter w, DateTime dt)
        {
            int days = (dt.Date - Base1900).Days;
            long ticks = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
            if (ticks >= 25920000) { days++; ticks -= 25920000; }
            w.Write((byte)8); w.Write(days); w.Write((uint)ticks);
        }

        /// <summary>Reads one RPC parameter's TYPE_INFO and value. isText tells whether it is a character type.</summary>
        public static object ReadParam(BinaryReader r, out bool isText)
        {
            byte type = r.ReadByte();
            isText = false;
            int len;
            switch (type)
            {
                case INTN:
                    r.ReadByte(); len = r.ReadByte();
                    switch (len) { case 0: return null; case 1: return (long)r.ReadByte(); case 2: return (long)r.ReadInt16(); case 4: return (long)r.ReadInt32(); default: return r.ReadInt64(); }
                case BITN:
                    r.ReadByte(); len = r.ReadByte();
                    return len == 0 ? null : (object)(r.ReadByte() != 0);
                case FLTN:
                    r.ReadByte(); len = r.ReadByte();
                    return len == 0 ? null : len == 4 ? (object)(double)r.ReadSingle() : r.ReadDouble();
                case MONEYN:
                    r.ReadByte(); len = r.ReadByte();
                    if (len == 0) return null;
                    if (len == 4) return r.ReadInt32() / 10000m;
                    long hi = r.ReadInt32(); uint lo = r.ReadUInt32();
                    return ((hi << 32) | lo) / 10000m;
                case DATETIMN:
                    r.ReadByte(); len = r.ReadByte();
                    if (len == 0) return null;
                    if (len == 4) { int dd = r.ReadUInt16(); int minutes = r.ReadUInt16(); return Base1900.AddDays(dd).AddMinutes(minutes); }
                    int days = r.ReadInt32(); uint t300 = r.ReadUInt32();
                    return Base1900.AddDays(days).AddTicks((long)Math.Round(t300 * (double)TimeSpan.TicksPerSecond / 300));
                case DECIMALN: case 0x6C: // NUMERICN
                    r.ReadByte(); r.ReadByte(); byte scale = r.ReadByte(); len = r.ReadByte();
                    if (len == 0) return null;
                    bool positive = r.ReadByte() == 1;
                    var mag = new byte[16];
                    r.ReadBytes(len - 1).CopyTo(mag, 0);
                    return new decimal(BitConverter.ToInt32(mag, 0), BitConverter.ToInt32(mag, 4), BitConverter.ToInt32(mag, 8), !positive, scale);
                case GUID:
                    r.ReadByte(); len = r.ReadByte();
                    return len == 0 ? null : (object)new Guid(r.ReadBytes(16));
                case 0x28: // DATEN
                    len = r.ReadByte();
                    return len == 0 ? null : (object)ReadDate(r);
                case 0x2A: // DATETIME2N
                    {
                        byte sc = r.ReadByte(); len = r.ReadByte();
                        if (len == 0) return null;
                        var tb = new byte[8];
                        r.ReadBytes(len - 3).CopyTo(tb, 0);
                        long units = BitConverter.ToInt64(tb, 0);
                        for (int i = sc; i < 7; i++) units *= 10;
                        return ReadDate(r).AddTicks(units);
                    }
                case NVARCHAR: case 0xEF: case 0xA7: case 0xAF: case 0x63: case 0x23:
                    {
                        isText = true;
                        bool unicode = type == NVARCHAR || type == 0xEF || type == 0x63;
                        byte[] bytes = ReadVariable(r, type == 0x63 || type == 0x23, true);
                        if (bytes == null) return null;
                        return unicode ? Encoding.Unicode.GetString(bytes) : Latin.GetString(bytes);
                    }
                case BIGVARBINARY: case 0xAD: case 0x22: // + BIGBINARY, IMAGE
                    return ReadVariable(r, type == 0x22, false);
            }
            // Parameters of time, datetimeoffset, sql_variant and xml types, among others, end
            // here with an error, whereas SQL Server accepts them.
            throw new SqlError(8016, "The incoming RPC parameter type 0x" + type.ToString("X2") + " is not supported by the stand-in.");
        }

        static readonly Encoding Latin = GetLatin();
        static Encoding GetLatin()
        {
            try { return Encoding.GetEncoding(1252); } catch { return Encoding.GetEncoding(28591); }
        }

        static DateTime ReadDate(BinaryReader r)
        {
            byte[] b = r.ReadBytes(3);
            return new DateTime(1, 1, 1).AddDays(b[0] | (b[1] << 8) | (b[2] << 16));
        }

        /// <summary>Reads a variable-length value: 4-byte length (text, ntext, image), else 2-byte length or PLP chunks.</summary>
        static byte[] ReadVariable(BinaryReader r, bool longLength, bool collation)
        {
            if (longLength)
            {
                r.ReadInt32();
                if (collation) r.ReadBytes(5);
                int n = r.ReadInt32();
                return n < 0 ? null : r.ReadBytes(n);
            }
            int max = r.ReadUInt16();
            if (collation) r.ReadBytes(5);
            if (max != 0xFFFF)
            {
                int n = r.ReadUInt16();
                return n == 0xFFFF ? null : r.ReadBytes(n);
            }
            if (r.ReadUInt64() == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            for (uint chunk; (chunk = r.ReadUInt32()) != 0;)
                ms.Write(r.ReadBytes((int)chunk), 0, (int)chunk);
            return ms.ToArray();
        }
    }

    /// <summary>Conversions between SQLite's values and the stand-in's value forms.</summary>
    static class Values
    {
        const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>The text a datetime is stored as: yyyy-MM-dd HH:mm:ss, with .fff when there are milliseconds.</summary>
        public static string DateText(DateTime d)
        {
            return d.ToString(d.Millisecond == 0 ? DateFormat : DateFormat + ".fff", Inv);
        }

        public static long? ToLong(object v)
        {
            switch (v)
            {
                case null: return null;
                case long l: return l;
                case int i: return i;
                case short s: return s;
                case byte b: return b;
                case bool f: return f ? 1 : 0;
                case double d: return checked((long)d);
                case float f4: return checked((long)f4);
                case decimal m: return (long)m;
                case string str:
                    if (long.TryParse(str.Trim(), NumberStyles.Integer, Inv, out long pl)) return pl;
                    if (double.TryParse(str.Trim(), NumberStyles.Float, Inv, out double pd)) return checked((long)pd);
                    if (bool.TryParse(str.Trim(), out bool pb)) return pb ? 1 : 0;
                    return null;
            }
            return null;
        }

        public static double? ToDouble(object v)
        {
            switch (v)
            {
                case null: return null;
                case string str: return double.TryParse(str.Trim(), NumberStyles.Float, Inv, out double d) ? d : (double?)null;
                case DateTime _: case Guid _: case byte[] _: return null;
            }
            return Convert.ToDouble(v, Inv);
        }

        public static decimal? ToDecimal(object v)
        {
            switch (v)
            {
                case null: return null;
                case string str: return decimal.TryParse(str.Trim(), NumberStyles.Float, Inv, out decimal d) ? d : (decimal?)null;
                case double d8: return (decimal)d8;
                case DateTime _: case Guid _: case byte[] _: return null;
            }
            return Convert.ToDecimal(v, Inv);
        }

        static readonly string[] DateFormats = { "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy/MM/dd HH:mm:ss.FFFFFFF", "yyyy/MM/dd", "yyyyMMdd" };

        public static DateTime? ToDateTime(object v)
        {
            if (v is DateTime dt) return dt;
            if (!(v is string s)) return null;
            s = s.Trim();
            if (DateTime.TryParseExact(s, DateFormats, Inv, DateTimeStyles.None, out dt)) return dt;
            if (DateTime.TryParse(s, Inv, DateTimeStyles.None, out dt)) return dt;
            return null;
        }

        public static Guid? ToGuid(object v)
        {
            if (v is Guid g) return g;
            if (v is byte[] b && b.Length == 16) return new Guid(b);
            if (v is string s && Guid.TryParse(s, out g)) return g;
            return null;
        }

        public static string ToText(object v)
        {
            switch (v)
            {
                case null: return null;
                case string s: return s;
                case double d: return d.ToString("R", Inv);
                case float f: return f.ToString("R", Inv);
                case bool b: return b ? "1" : "0";
                case DateTime dt: return DateText(dt);
                case byte[] bytes: return "0x" + BitConverter.ToString(bytes).Replace("-", "");
            }
            return Convert.ToString(v, Inv);
        }

        /// <summary>The value a client's parameter is bound to SQLite with.</summary>
        public static object ToSqlite(object v)
        {
            switch (v)
            {
                case null: return DBNull.Value;
                case bool b: return b ? 1L : 0L;
                case decimal m: return (double)m;
                case DateTime dt: return DateText(dt);
                case Guid g: return g.ToString();
            }
            return v;
        }
    }

    /// <summary>Builds the tokens of one reply.</summary>
    class TdsWriter
    {
        public const byte DONE = 0xFD, DONEPROC = 0xFE, DONEINPROC = 0xFF;
        public const ushort More = 0x01, Error = 0x02, Count = 0x10, Attention = 0x20;

        readonly MemoryStream buffer = new MemoryStream();
        public readonly BinaryWriter W;
        long lastDone = -1;

        public TdsWriter() { W = new BinaryWriter(buffer, Encoding.Unicode); }

        public byte[] ToArray() { return buffer.ToArray(); }

        public void BVarChar(string s) { W.Write((byte)s.Length); W.Write(Encoding.Unicode.GetBytes(s)); }
        public void UsVarChar(string s) { W.Write((ushort)s.Length); W.Write(Encoding.Unicode.GetBytes(s)); }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            W.Write((byte)0xE3);
            W.Write((ushort)(3 + 2 * (newValue.Length + oldValue.Length)));
            W.Write(type); BVarChar(newValue); BVarChar(oldValue);
        }

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            W.Write((byte)0xE3);
            W.Write((ushort)(3 + newValue.Length + oldValue.Length));
            W.Write(type);
            W.Write((byte)newValue.Length); W.Write(newValue);
            W.Write((byte)oldValue.Length); W.Write(oldValue);
        }

        /// <summary>An ERROR (0xAA) or INFO (0xAB) token.</summary>
        public void Message(byte token, int number, byte state, byte severity, string text, string server, int line)
        {
            W.Write(token);
            W.Write((ushort)(4 + 1 + 1 + 2 + 2 * text.Length + 1 + 2 * server.Length + 1 + 4));
            W.Write(number); W.Write(state); W.Write(severity);
            // The procedure name is always sent empty, whereas SQL Server names the procedure the
            // message came from when there is one.
            UsVarChar(text); BVarChar(server); BVarChar("");
            W.Write(line);
        }

        public void LoginAck(string program, byte[] version)
        {
            W.Write((byte)0xAD);
            W.Write((ushort)(1 + 4 + 1 + 2 * program.Length + 4));
            W.Write((byte)1);
            // The TDS version in the acknowledgement is fixed, whatever the client's login asked
            // for, whereas SQL Server answers with the version it agrees on with that client.
            W.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(program);
            W.Write(version);
        }

        /// <summary>DONE, DONEPROC or DONEINPROC. The client takes the count as rows affected only when
        /// curCmd is not SELECT (0xC1): INSERT 0xC3, DELETE 0xC4, UPDATE 0xC5.</summary>
        public void Done(byte token, ushort status, long count, ushort curCmd = 0)
        {
            W.Flush();
            if (token == DONE) lastDone = buffer.Position;
            W.Write(token); W.Write(status); W.Write(curCmd); W.Write(count);
        }

        /// <summary>Clears the "more" bit of the last DONE written, making it the end of the reply.</summary>
        public void EndWithLastDone()
        {
            W.Flush();
            if (lastDone < 0) { Done(DONE, 0, 0); return; }
            byte[] b = buffer.GetBuffer();
            b[lastDone + 1] &= 0xFE;
        }

        public void ReturnStatus(int value) { W.Write((byte)0x79); W.Write(value); }

        public void ColMetadata(IList<Column> columns)
        {
            W.Write((byte)0x81);
            W.Write((ushort)columns.Count);
            foreach (Column c in columns)
            {
                W.Write(0u);               // user type
                // Every column is flagged nullable, with updatability unknown, whereas SQL Server
                // reports each column's real nullability and whether it is updatable or an
                // identity.
                W.Write((ushort)0x0009);   // nullable, updatable unknown
                c.Type.WriteInfo(W);
                BVarChar(c.Name);
            }
        }

        /// <summary>A ROW token; built apart first so that a value that fails to convert leaves no half row.</summary>
        public void Row(IList<Column> columns, object[] values)
        {
            var row = new MemoryStream();
            var w = new BinaryWriter(row);
            w.Write((byte)0xD1);
            for (int i = 0; i < columns.Count; i++) columns[i].Type.WriteValue(w, values[i]);
            w.Flush();
            W.Write(row.GetBuffer(), 0, (int)row.Length);
        }
    }
}
