// Stand-in for the SimpleSQL asset's manager: a component over sqlite-net-pcl whose working database is made from a shipped SQL script.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SimpleSQL
{
    public class SimpleSQLManager : MonoBehaviour
    {
        /// <summary>
        /// The shipped script, in the Databases folder next to the game. The working database is
        /// persistentDataPath/&lt;script name without .sql&gt;.db, made from the script on first open
        /// and kept afterwards.
        /// </summary>
        public string databaseFile = "user.sql";

        SQLite.SQLiteConnection connection;
        string connectionPath;

        /// <summary>
        /// Opens the working database; with overwrite it is first made again from the script.
        /// </summary>
        public void Initialize(bool overwrite)
        {
            if (overwrite)
            {
                Close();
                File.Delete(DatabasePath());
            }
            Connection();
        }

        public List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            return Connection().Query<T>(sql, args);
        }

        public void Insert(object row)
        {
            Connection().Insert(row);
        }

        /// <summary>
        /// Writes every column of the row whose primary key matches.
        /// </summary>
        public void UpdateTable(object row)
        {
            SQLite.SQLiteConnection db = Connection();
            SQLite.TableMapping map = db.GetMapping(row.GetType());
            SQLite.TableMapping.Column key = Key(map);
            SQLite.TableMapping.Column[] columns = map.Columns.Where(c => c != key).ToArray();
            List<object> args = columns.Select(c => c.GetValue(row)).ToList();
            args.Add(key.GetValue(row));
            string sets = string.Join(", ", columns.Select(c => "\"" + c.Name + "\" = ?"));
            db.Execute("UPDATE \"" + map.TableName + "\" SET " + sets + " WHERE \"" + key.Name + "\" = ?", args.ToArray());
        }

        public void Delete(object row)
        {
            SQLite.SQLiteConnection db = Connection();
            SQLite.TableMapping map = db.GetMapping(row.GetType());
            SQLite.TableMapping.Column key = Key(map);
            db.Execute("DELETE FROM \"" + map.TableName + "\" WHERE \"" + key.Name + "\" = ?", key.GetValue(row));
        }

        public void Close()
        {
            if (connection != null)
            {
                connection.Close();
                connection = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        void OnDestroy()
        {
            Close();
        }

        string DatabasePath()
        {
            return Path.Combine(Application.persistentDataPath, Path.GetFileNameWithoutExtension(databaseFile) + ".db");
        }

        static SQLite.TableMapping.Column Key(SQLite.TableMapping map)
        {
            return map.Columns.First(c => c.PropertyInfo.IsDefined(typeof(PrimaryKeyAttribute), true));
        }

        /// <summary>
        /// The open connection, reopened when the save folder changed.
        /// </summary>
        SQLite.SQLiteConnection Connection()
        {
            string path = DatabasePath();
            if (connection == null || connectionPath != path)
            {
                Close();
                if (!File.Exists(path))
                {
                    Create(path);
                }
                connection = new SQLite.SQLiteConnection(path);
                connectionPath = path;
            }
            return connection;
        }

        void Create(string path)
        {
            string script = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Databases", databaseFile));
            string temp = path + ".tmp";
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Delete(temp);
            using (SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(temp))
            {
                if (SQLitePCL.raw.sqlite3_exec(db.Handle, script) != SQLitePCL.raw.SQLITE_OK)
                {
                    string error = SQLitePCL.raw.sqlite3_errmsg(db.Handle).utf8_to_string();
                    db.Close();
                    File.Delete(temp);
                    throw new Exception(databaseFile + ": " + error);
                }
            }
            File.Move(temp, path);
        }
    }
}
