// Stand-in for Microsoft SQL Server, for this program's tests and local runs. It speaks the part of
// TDS 7.4 that Mono's System.Data.SqlClient uses and hands the work to SQLite.
// Catalog.cs: the databases (one SQLite file each, listed in master.sqlite), and CREATE/DROP/ATTACH,
// BACKUP and RESTORE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    class DbInfo
    {
        public long Id;
        public string Name, DataPath, LogPath, DataName, LogName;
    }

    class Catalog
    {
        public readonly string Folder, MasterPath;
        readonly object gate = new object();

        public Catalog(string folder)
        {
            Folder = folder;
            Directory.CreateDirectory(folder);
            MasterPath = Path.Combine(folder, "master.sqlite");
            using (var c = Open(MasterPath))
            {
                Exec(c, @"CREATE TABLE IF NOT EXISTS databases (
                    database_id INTEGER PRIMARY KEY AUTOINCREMENT, name nvarchar(128) NOT NULL UNIQUE COLLATE NOCASE,
                    data_path nvarchar(260), log_path nvarchar(260), data_name nvarchar(128), log_name nvarchar(128), create_date datetime)");
                Exec(c, "CREATE VIEW IF NOT EXISTS sys_databases AS SELECT database_id, name, create_date FROM databases");
                Exec(c, "CREATE VIEW IF NOT EXISTS sysdatabases AS SELECT name, database_id AS dbid, data_path AS filename, create_date AS crdate FROM databases");
                Exec(c, @"CREATE VIEW IF NOT EXISTS sys_master_files AS
                    SELECT database_id, 1 AS file_id, 0 AS type, data_name AS name, data_path AS physical_name FROM databases
                    UNION ALL SELECT database_id, 2, 1, log_name, log_path FROM databases");
                if (Find(c, "master") == null)
                {
                    string log = Path.Combine(folder, "mastlog.ldf");
                    if (!File.Exists(log)) File.WriteAllBytes(log, new byte[0]);
                    Insert(c, "master", MasterPath, log, "master", "mastlog");
                }
            }
        }

        public static SqliteConnection Open(string path)
        {
            var c = new SqliteConnection("Data Source=" + path);
            c.Open();
            // A locked database file makes a statement wait up to 30 seconds and then fail with a
            // SQLite busy error, whereas SQL Server's default lock wait has no limit.
            Exec(c, "PRAGMA busy_timeout = 30000");
            return c;
        }

        public static void Exec(SqliteConnection c, string sql, params object[] args)
        {
            using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = sql;
                for (int i = 0; i < args.Length; i++) cmd.Parameters.Add(new SqliteParameter("@a" + i, args[i] ?? DBNull.Value));
                cmd.ExecuteNonQuery();
            }
        }

        public static string Quote(string s) { return "'" + s.Replace("'", "''") + "'"; }

        public DbInfo Find(string name)
        {
            lock (gate) using (var c = Open(MasterPath)) return Find(c, name);
        }

        static DbInfo Find(SqliteConnection c, string name)
        {
            using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = "SELECT database_id, name, data_path, log_path, data_name, log_name FROM databases WHERE name = @n";
                cmd.Parameters.Add(new SqliteParameter("@n", name));
                using (var r = cmd.ExecuteReader())
                {
                    if (!r.Read()) return null;
                    return new DbInfo { Id = r.GetInt64(0), Name = r.GetString(1), DataPath = r.GetString(2), LogPath = r.GetString(3), DataName = r.GetString(4), LogName = r.GetString(5) };
                }
            }
        }

        static void Insert(SqliteConnection c, string name, string data, string log, string dataName, string logName)
        {
            Exec(c, "INSERT INTO databases (name, data_path, log_path, data_name, log_name, create_date) VALUES (@a0, @a1, @a2, @a3, @a4, @a5)",
                 name, data, log, dataName, logName, Values.DateText(DateTime.Now));
        }

        DbInfo Existing(SqliteConnection c, string name, int number, string message)
        {
            DbInfo db = Find(c, name);
            if (db == null) throw new SqlError(number, message);
            return db;
        }

        public void Create(string name)
        {
            lock (gate) using (var c = Open(MasterPath))
            {
                if (Find(c, name) != null) throw new SqlError(1801, "Database '" + name + "' already exists. Choose a different database name.");
                // Each database is a SQLite file that only carries SQL Server's .mdf and _log.ldf
                // names, so its data file is not in SQL Server's format and SQL Server's own data
                // files cannot be opened here.
                string data = Path.Combine(Folder, name + ".mdf"), log = Path.Combine(Folder, name + "_log.ldf");
                if (File.Exists(data))
                    throw new SqlError(5170, "Cannot create file '" + data + "' because it already exists. Change the file path or the file name, and retry the operation.");
                using (var db = Open(data)) Exec(db, "PRAGMA user_version = 1"); // writes the file's header
                // The log file is an empty placeholder; SQLite keeps its own rollback journal, the
                // "-journal" file beside the data file that DeleteFiles also removes, whereas SQL
                // Server writes its transaction log to the .ldf.
                File.WriteAllBytes(log, new byte[0]);
                Insert(c, name, data, log, name, name + "_log");
            }
        }

        public void Drop(string name)
        {
            lock (gate) using (var c = Open(MasterPath))
            {
                DbInfo db = Existing(c, name, 3701, "Cannot drop the database '" + name + "', because it does not exist or you do not have permission.");
                if (db.Id == 1) throw new SqlError(3708, "Cannot drop the database 'master' because it is a system database.");
                // The files are deleted with no check that another session is using the database,
                // where SQL Server refuses with error 3702.
                DeleteFiles(db.DataPath, db.LogPath);
                Exec(c, "DELETE FROM databases WHERE database_id = @a0", db.Id);
            }
        }

        static void DeleteFiles(params string[] paths)
        {
            foreach (string p in paths)
            {
                if (string.IsNullOrEmpty(p)) continue;
                File.Delete(p);
                File.Delete(p + "-journal");
            }
        }

        /// <summary>ALTER DATABASE ... SET SINGLE_USER / MULTI_USER: only checks that the database exists.</summary>
        public void Alter(string name)
        {
            if (Find(name) == null)
                throw new SqlError(5011, "User does not have permission to alter database '" + name + "', the database does not exist, or the database is not in a state that allows access checks.");
        }

        /// <summary>sp_attach_db: registers an existing SQLite file as a database.</summary>
        public void Attach(string name, string data, string log)
        {
            lock (gate) using (var c = Open(MasterPath))
            {
                if (Find(c, name) != null) throw new SqlError(1801, "Database '" + name + "' already exists. Choose a different database name.");
                if (!IsSqlite(data))
                    throw new SqlError(5120, "Unable to open the physical file \"" + data + "\". Operating system error 2: \"2(The system cannot find the file specified.)\".");
                Insert(c, name, Path.GetFullPath(data), string.IsNullOrEmpty(log) ? Path.ChangeExtension(data, null) + "_log.ldf" : Path.GetFullPath(log), name, name + "_log");
            }
        }

        static bool IsSqlite(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return false;
            var header = new byte[16];
            using (var f = File.OpenRead(path)) if (f.Read(header, 0, 16) != 16) return false;
            return Encoding.ASCII.GetString(header) == "SQLite format 3\0";
        }

        // ---- backup files ----
        // A .bak here is the stand-in's own simple container, not SQL Server's format: a sequence of
        // backup sets, each the magic "SSBAK001", then (BinaryWriter strings) the database name, the
        // logical data and log names, the physical data and log paths, then the backup time as ticks,
        // the length of the database file and the database file's bytes (a consistent copy made with
        // SQLite's VACUUM INTO).

        class BackupSet
        {
            public string Database, DataName, LogName, DataPath, LogPath;
            public long Offset, Length;
        }

        const string Magic = "SSBAK001";

        public void Backup(string name, string path, bool init)
        {
            DbInfo db = Find(name);
            if (db == null) throw new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!Directory.Exists(dir))
                throw new SqlError(3201, "Cannot open backup device '" + path + "'. Operating system error 3(The system cannot find the path specified.).");
            string temp = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N") + ".sqlite");
            try
            {
                using (var c = Open(db.DataPath)) Exec(c, "VACUUM INTO " + Quote(temp));
                byte[] bytes = File.ReadAllBytes(temp);
                lock (gate) using (var f = new FileStream(path, init ? FileMode.Create : FileMode.Append))
                using (var w = new BinaryWriter(f))
                {
                    w.Write(Encoding.ASCII.GetBytes(Magic));
                    w.Write(db.Name); w.Write(db.DataName); w.Write(db.LogName); w.Write(db.DataPath); w.Write(db.LogPath);
                    w.Write(DateTime.Now.Ticks);
                    w.Write((long)bytes.Length);
                    w.Write(bytes);
                }
            }
            finally { File.Delete(temp); }
        }

        static List<BackupSet> ReadSets(string path)
        {
            if (!File.Exists(path))
                throw new SqlError(3201, "Cannot open backup device '" + path + "'. Operating system error 2(The system cannot find the file specified.).");
            var sets = new List<BackupSet>();
            using (var r = new BinaryReader(File.OpenRead(path)))
            {
                while (r.BaseStream.Position < r.BaseStream.Length)
                {
                    if (Encoding.ASCII.GetString(r.ReadBytes(8)) != Magic)
                        throw new SqlError(3241, "The media family on device '" + path + "' is incorrectly formed. SQL Server cannot process this media family.");
                    var s = new BackupSet { Database = r.ReadString(), DataName = r.ReadString(), LogName = r.ReadString(), DataPath = r.ReadString(), LogPath = r.ReadString() };
                    // The backup time is read past and kept nowhere, so nothing reports it back.
                    r.ReadInt64();
                    s.Length = r.ReadInt64();
                    s.Offset = r.BaseStream.Position;
                    r.BaseStream.Seek(s.Length, SeekOrigin.Current);
                    sets.Add(s);
                }
            }
            return sets;
        }

        static BackupSet GetSet(string path, int number)
        {
            List<BackupSet> sets = ReadSets(path);
            if (number < 1 || number > sets.Count) throw new SqlError(4038, "Cannot find file ID " + number + " on device '" + path + "'.");
            return sets[number - 1];
        }

        /// <summary>
        /// Only six columns are given, whereas SQL Server's RESTORE FILELISTONLY returns many more,
        /// such as FileId and CreateLSN.
        /// </summary>
        public static readonly Column[] FileListColumns =
        {
            new Column("LogicalName", ColType.Text(128)), new Column("PhysicalName", ColType.Text(260)), new Column("Type", ColType.Text(1)),
            new Column("FileGroupName", ColType.Text(128)), new Column("Size", ColType.Decimal(20, 0)), new Column("MaxSize", ColType.Decimal(20, 0)),
        };

        /// <summary>RESTORE FILELISTONLY: the data file, then the log file, of backup set number.</summary>
        public List<object[]> FileList(string path, int number)
        {
            BackupSet s = GetSet(path, number);
            return new List<object[]>
            {
                new object[] { s.DataName, s.DataPath, "D", "PRIMARY", (decimal)s.Length, 35184372080640m },
                new object[] { s.LogName, s.LogPath, "L", null, 0m, 2199023255552m },
            };
        }

        /// <summary>RESTORE DATABASE name FROM DISK = path WITH FILE = number, MOVE ..., REPLACE.</summary>
        public void Restore(string name, string path, int number, Dictionary<string, string> moves, bool replace)
        {
            lock (gate) using (var c = Open(MasterPath))
            {
                BackupSet s = GetSet(path, number);
                DbInfo existing = Find(c, name);
                if (existing != null && !replace)
                    throw new SqlError(3159, "The tail of the log for the database \"" + name + "\" has not been backed up. Use WITH REPLACE to just overwrite the contents of the log.");
                if (existing != null && existing.Id == 1) throw new SqlError(3108, "To restore the master database, the server must be running in single-user mode.");
                // Without a MOVE, the files go to the catalog folder under the new database name,
                // and the paths kept in the backup set are not used, whereas SQL Server restores
                // each file to the physical path recorded in the backup.
                string data = moves.TryGetValue(s.DataName, out string d) ? d : Path.Combine(Folder, name + ".mdf");
                string log = moves.TryGetValue(s.LogName, out string l) ? l : Path.Combine(Folder, name + "_log.ldf");
                data = Path.GetFullPath(data); log = Path.GetFullPath(log);
                foreach (string target in new[] { data, log })
                    if (!Directory.Exists(Path.GetDirectoryName(target)))
                        throw new SqlError(5133, "Directory lookup for the file \"" + target + "\" failed with the operating system error 2(The system cannot find the file specified.).");

                string temp = data + ".restoring";
                using (var r = File.OpenRead(path))
                using (var w = File.Create(temp))
                {
                    r.Seek(s.Offset, SeekOrigin.Begin);
                    var buffer = new byte[81920];
                    for (long left = s.Length; left > 0;)
                    {
                        int n = r.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
                        if (n <= 0) throw new SqlError(3203, "Read on \"" + path + "\" failed: the backup set is cut short.");
                        w.Write(buffer, 0, n);
                        left -= n;
                    }
                }
                // Replace by rename, so that a connection still holding the old file keeps its own copy.
                DeleteFiles(data);
                File.Move(temp, data);
                if (!File.Exists(log)) File.WriteAllBytes(log, new byte[0]);
                if (existing != null)
                {
                    if (!string.Equals(existing.DataPath, data)) DeleteFiles(existing.DataPath);
                    if (!string.Equals(existing.LogPath, log)) DeleteFiles(existing.LogPath);
                    Exec(c, "UPDATE databases SET data_path = @a0, log_path = @a1, data_name = @a2, log_name = @a3 WHERE database_id = @a4",
                         data, log, s.DataName, s.LogName, existing.Id);
                }
                else Insert(c, name, data, log, s.DataName, s.LogName);
            }
        }
    }
}
