// Replacement for the SQLiteDatabase plugin over Microsoft.Data.Sqlite: real tables in the file
// DBLocation/DBName, every value passed as a parameter, errors raised through SQLiteEventListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace SQLiteDatabase
{
    public static class SQLiteEventListener
    {
        public delegate void OnError(string err);
        public static event OnError onError;

        internal static void Raise(string err)
        {
            if (onError != null) onError(err);
        }
    }

    public class DBSchema
    {
        internal readonly string tableName;
        internal readonly List<string> columns = new List<string>();

        public DBSchema(string tableName) { this.tableName = tableName; }

        public void AddField(string name, SQLiteDB.DB_DataType type, int size)
        {
            AddField(name, type, size, false, false, false);
        }

        public void AddField(string name, SQLiteDB.DB_DataType type, int size, bool isNotNull, bool isPrimaryKey, bool isAutoIncrement)
        {
            string column = SQLiteDB.Quote(name) + (type == SQLiteDB.DB_DataType.DB_INT ? " INTEGER" : " TEXT");
            if (isNotNull) column += " NOT NULL";
            if (isPrimaryKey) column += " PRIMARY KEY";
            if (isPrimaryKey && isAutoIncrement) column += " AUTOINCREMENT";
            columns.Add(column);
        }
    }

    /// <summary>The rows of one read, taken whole, walked with Read.</summary>
    public class DBReader
    {
        readonly List<Dictionary<string, object>> rows;
        int current = -1;

        internal DBReader(List<Dictionary<string, object>> rows) { this.rows = rows; }

        public bool Read()
        {
            if (current >= rows.Count) return false;
            current++;
            return current < rows.Count;
        }

        object Value(string field)
        {
            return current >= 0 && current < rows.Count && rows[current].TryGetValue(field, out object v) ? v : null;
        }

        public int GetIntValue(string field)
        {
            object v = Value(field);
            return v == null || v is DBNull ? 0 : Convert.ToInt32(v);
        }

        public string GetStringValue(string field)
        {
            object v = Value(field);
            return v == null || v is DBNull ? null : Convert.ToString(v);
        }
    }

    public class SQLiteDB : IDisposable
    {
        public enum DB_DataType { DB_INT, DB_TEXT }
        public enum DB_Condition { DB_COND_EQUALS }

        public struct DB_DataPair
        {
            public string fieldName;
            public string value;
        }

        public struct DB_ConditionPair
        {
            public string fieldName;
            public string value;
            public DB_Condition condition;
        }

        static SQLiteDB instance;
        public static SQLiteDB Instance { get { return instance ?? (instance = new SQLiteDB()); } }

        SqliteConnection connection;
        public string DBLocation = "";
        public string DBName = "";

        string PathOf(string name) { return Path.Combine(DBLocation, name); }

        public bool Exists { get { return File.Exists(PathOf(DBName)); } }

        internal static string Quote(string identifier) { return "\"" + identifier.Replace("\"", "\"\"") + "\""; }

        /// <summary>Makes the file; overwrite replaces one that is there.</summary>
        public bool CreateDatabase(string name, bool overwrite)
        {
            Directory.CreateDirectory(DBLocation);
            if (File.Exists(PathOf(name)))
            {
                if (!overwrite) return false;
                File.Delete(PathOf(name));
            }
            File.WriteAllBytes(PathOf(name), new byte[0]);
            return true;
        }

        public bool ConnectToDefaultDatabase(string name, bool createIfMissing)
        {
            Dispose();
            if (!createIfMissing && !File.Exists(PathOf(name))) return Fail("no database " + name);
            connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = PathOf(name), Pooling = false }.ToString());
            connection.Open();
            return true;
        }

        bool Fail(string err)
        {
            SQLiteEventListener.Raise(err);
            return false;
        }

        bool Execute(string sql, IEnumerable<string> values)
        {
            try
            {
                using (SqliteCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = sql;
                    int i = 0;
                    foreach (string v in values) cmd.Parameters.AddWithValue("@p" + i++, (object)v ?? DBNull.Value);
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception e) { return Fail(e.Message); }
        }

        public bool CreateTable(DBSchema schema)
        {
            return Execute("CREATE TABLE " + Quote(schema.tableName) + " (" + string.Join(", ", schema.columns) + ")", new string[0]);
        }

        public bool Insert(string tableName, List<DB_DataPair> dataList)
        {
            string fields = string.Join(", ", dataList.Select(d => Quote(d.fieldName)));
            string marks = string.Join(", ", dataList.Select((d, i) => "@p" + i));
            return Execute("INSERT INTO " + Quote(tableName) + " (" + fields + ") VALUES (" + marks + ")", dataList.Select(d => d.value));
        }

        public bool Update(string tableName, List<DB_DataPair> dataList, DB_ConditionPair condition)
        {
            string sets = string.Join(", ", dataList.Select((d, i) => Quote(d.fieldName) + " = @p" + i));
            string where = Quote(condition.fieldName) + " = @p" + dataList.Count;
            return Execute("UPDATE " + Quote(tableName) + " SET " + sets + " WHERE " + where,
                dataList.Select(d => d.value).Concat(new[] { condition.value }));
        }

        /// <summary>Every row of the table, or null (and onError) when there is no such table.</summary>
        public DBReader GetAllData(string tableName)
        {
            try
            {
                using (SqliteCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT * FROM " + Quote(tableName);
                    using (SqliteDataReader r = cmd.ExecuteReader())
                    {
                        List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
                        while (r.Read())
                        {
                            Dictionary<string, object> row = new Dictionary<string, object>();
                            for (int i = 0; i < r.FieldCount; i++) row[r.GetName(i)] = r.GetValue(i);
                            rows.Add(row);
                        }
                        return new DBReader(rows);
                    }
                }
            }
            catch (Exception e)
            {
                Fail(e.Message);
                return null;
            }
        }

        public void Dispose()
        {
            if (connection == null) return;
            connection.Dispose();
            connection = null;
        }
    }
}
