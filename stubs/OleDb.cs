// Stand-in for System.Data.OleDb, not the real provider. Mono leaves System.Data.OleDb
// unimplemented, so off Windows this file is compiled into the library (a source type wins over
// System.Data's) and hands the work on to SQLite through Mono.Data.Sqlite. It holds only the
// members that the dialogs call, and gives the DataSet what the host's Access database gives
// through Jet: whole numbers as Int32, Yes/No (BIT) as Boolean, DOUBLE as Double, primary keys and
// AutoNumber (INTEGER PRIMARY KEY AUTOINCREMENT) columns from FillSchema, parameters bound by
// position as OleDb binds them. The connection string names the database file in "Data Source".

using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public enum OleDbType
	{
		Boolean,
		Double,
		Integer,
		VarChar
	}

	public sealed class OleDbConnection
	{
		internal SqliteConnection m_Sqlite;

		public OleDbConnection(string connectionString)
		{
			DbConnectionStringBuilder oleDb = new DbConnectionStringBuilder();
			oleDb.ConnectionString = connectionString;
			SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
			sqlite.DataSource = (string)oleDb["Data Source"];
			// Jet does not make a missing database file, so neither does this.
			sqlite.FailIfMissing = true;
			m_Sqlite = new SqliteConnection(sqlite.ConnectionString);
		}

		public void Open()
		{
			m_Sqlite.Open();
		}

		public void Close()
		{
			m_Sqlite.Close();
		}

		public OleDbTransaction BeginTransaction()
		{
			return new OleDbTransaction(m_Sqlite.BeginTransaction());
		}
	}

	public sealed class OleDbTransaction
	{
		internal SqliteTransaction m_Sqlite;

		internal OleDbTransaction(SqliteTransaction transaction)
		{
			m_Sqlite = transaction;
		}

		public void Commit()
		{
			m_Sqlite.Commit();
		}

		public void Rollback()
		{
			m_Sqlite.Rollback();
		}
	}

	public sealed class OleDbParameter
	{
		internal OleDbType m_Type;
		internal string m_SourceColumn;
		internal object m_Value;
		DataRowVersion m_SourceVersion = DataRowVersion.Current;

		public OleDbParameter()
		{
		}

		internal OleDbParameter(OleDbType type, string sourceColumn)
		{
			m_Type = type;
			m_SourceColumn = sourceColumn;
		}

		public DataRowVersion SourceVersion
		{
			get { return m_SourceVersion; }
			set { m_SourceVersion = value; }
		}
	}

	public sealed class OleDbParameterCollection
	{
		internal List<OleDbParameter> m_List = new List<OleDbParameter>();

		/// <summary>
		/// The name is not kept: OleDb binds parameters by their order, not by name.
		/// </summary>
		public OleDbParameter Add(string name, OleDbType type, int size, string sourceColumn)
		{
			OleDbParameter p = new OleDbParameter(type, sourceColumn);
			m_List.Add(p);
			return p;
		}
	}

	public sealed class OleDbCommand
	{
		OleDbParameterCollection m_Parameters = new OleDbParameterCollection();

		public OleDbConnection Connection { get; set; }
		public OleDbTransaction Transaction { get; set; }
		public string CommandText { get; set; }
		public OleDbParameterCollection Parameters { get { return m_Parameters; } }

		public int ExecuteNonQuery()
		{
			using (SqliteCommand cmd = ToSqlite())
				return cmd.ExecuteNonQuery();
		}

		internal SqliteDataReader ExecuteReader()
		{
			return ToSqlite().ExecuteReader();
		}

		/// <summary>
		/// Named markers (@Name) become positional ones, and the parameters are bound in their order.
		/// </summary>
		SqliteCommand ToSqlite()
		{
			SqliteCommand cmd = new SqliteCommand(Regex.Replace(CommandText, @"@\w+", "?"), Connection.m_Sqlite);
			if (Transaction != null)
				cmd.Transaction = Transaction.m_Sqlite;
			foreach (OleDbParameter p in m_Parameters.m_List)
			{
				SqliteParameter sp = new SqliteParameter();
				sp.DbType = p.m_Type == OleDbType.Boolean ? DbType.Boolean
					: p.m_Type == OleDbType.Double ? DbType.Double
					: p.m_Type == OleDbType.Integer ? DbType.Int32 : DbType.String;
				sp.Value = p.m_Value ?? DBNull.Value;
				cmd.Parameters.Add(sp);
			}
			return cmd;
		}
	}

	/// <summary>
	/// The base table and columns of a one-table SELECT, as SQLite declares them.
	/// </summary>
	internal sealed class SelectSchema
	{
		internal string Table;
		internal List<string> Columns = new List<string>();
		internal List<Type> Types = new List<Type>();
		internal List<bool> Keys = new List<bool>();
		internal string AutoIncrement;

		internal SelectSchema(OleDbCommand select)
		{
			Table = Regex.Match(select.CommandText, @"\bFROM\s+\[?(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;

			Dictionary<string, string> declared = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			Dictionary<string, bool> key = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
			OleDbCommand info = new OleDbCommand();
			info.Connection = select.Connection;
			info.Transaction = select.Transaction;
			info.CommandText = "PRAGMA table_info([" + Table + "])";
			using (SqliteDataReader r = info.ExecuteReader())
			{
				while (r.Read())
				{
					declared[r.GetString(1)] = r.GetString(2);
					key[r.GetString(1)] = Convert.ToInt64(r.GetValue(5)) > 0;
				}
			}
			info.CommandText = "SELECT sql FROM sqlite_master WHERE name = ?";
			info.Parameters.Add("name", OleDbType.VarChar, 255, null).m_Value = Table;
			bool autoIncrement;
			using (SqliteDataReader r = info.ExecuteReader())
				autoIncrement = r.Read() && r.GetString(0).ToUpperInvariant().Contains("AUTOINCREMENT");

			using (SqliteDataReader r = select.ExecuteReader())
			{
				for (int i = 0; i < r.FieldCount; i++)
				{
					string name = r.GetName(i);
					string type;
					declared.TryGetValue(name, out type);
					bool isKey = key.ContainsKey(name) && key[name];
					Columns.Add(name);
					Types.Add(TypeOf(type));
					Keys.Add(isKey);
					if (isKey && autoIncrement)
						AutoIncrement = name;
				}
			}
		}

		internal static Type TypeOf(string declared)
		{
			string t = (declared ?? "").ToUpperInvariant();
			if (t.Contains("INT"))
				return typeof(int);
			if (t.Contains("BIT") || t.Contains("BOOL") || t.Contains("YESNO"))
				return typeof(bool);
			if (t.Contains("DOUBLE") || t.Contains("REAL") || t.Contains("FLOA"))
				return typeof(double);
			return typeof(string);
		}
	}

	public sealed class OleDbDataAdapter
	{
		public OleDbCommand SelectCommand { get; set; }
		public OleDbCommand InsertCommand { get; set; }
		public OleDbCommand UpdateCommand { get; set; }
		public OleDbCommand DeleteCommand { get; set; }

		static DataTable TableOf(DataSet dataSet, string srcTable)
		{
			return dataSet.Tables.Contains(srcTable) ? dataSet.Tables[srcTable] : dataSet.Tables.Add(srcTable);
		}

		public DataTable[] FillSchema(DataSet dataSet, SchemaType schemaType, string srcTable)
		{
			DataTable table = TableOf(dataSet, srcTable);
			SelectSchema schema = new SelectSchema(SelectCommand);
			List<DataColumn> keys = new List<DataColumn>();
			for (int i = 0; i < schema.Columns.Count; i++)
			{
				DataColumn col = table.Columns.Contains(schema.Columns[i]) ? table.Columns[schema.Columns[i]]
					: table.Columns.Add(schema.Columns[i], schema.Types[i]);
				if (schema.Keys[i])
					keys.Add(col);
				// An AutoNumber column numbers the rows that the dialogs add without an ID.
				if (col.ColumnName == schema.AutoIncrement)
					col.AutoIncrement = true;
			}
			if (keys.Count > 0)
				table.PrimaryKey = keys.ToArray();
			return new DataTable[] { table };
		}

		public int Fill(DataSet dataSet, string srcTable)
		{
			DataTable table = TableOf(dataSet, srcTable);
			int count = 0;
			using (SqliteDataReader r = SelectCommand.ExecuteReader())
			{
				int[] map = new int[r.FieldCount];
				for (int i = 0; i < r.FieldCount; i++)
				{
					string name = r.GetName(i);
					if (!table.Columns.Contains(name))
						table.Columns.Add(name, SelectSchema.TypeOf(r.GetDataTypeName(i)));
					map[i] = table.Columns.IndexOf(name);
				}
				table.BeginLoadData();
				while (r.Read())
				{
					object[] values = new object[table.Columns.Count];
					for (int i = 0; i < map.Length; i++)
					{
						object v = r.GetValue(i);
						Type type = table.Columns[map[i]].DataType;
						values[map[i]] = v == DBNull.Value || v.GetType() == type ? v : Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
					}
					table.LoadDataRow(values, true);
					count++;
				}
				table.EndLoadData();
			}
			return count;
		}

		public int Update(DataSet dataSet, string srcTable)
		{
			return Update(dataSet.Tables[srcTable]);
		}

		/// <summary>
		/// Sends every added, changed and deleted row through its command, in the rows' order, and
		/// accepts it. As in ADO.NET, an insert binds the current values, a delete the original
		/// ones, an update each parameter's SourceVersion, and a command that touches no row is a
		/// concurrency violation.
		/// </summary>
		public int Update(DataTable dataTable)
		{
			DataRow[] rows = new DataRow[dataTable.Rows.Count];
			dataTable.Rows.CopyTo(rows, 0);
			int count = 0;
			foreach (DataRow row in rows)
			{
				OleDbCommand cmd;
				string kind;
				switch (row.RowState)
				{
					case DataRowState.Added: cmd = InsertCommand; kind = "InsertCommand"; break;
					case DataRowState.Modified: cmd = UpdateCommand; kind = "UpdateCommand"; break;
					case DataRowState.Deleted: cmd = DeleteCommand; kind = "DeleteCommand"; break;
					default: continue;
				}
				if (cmd == null)
					throw new InvalidOperationException("Update requires a valid " + kind + " when passed DataRow collection with " + row.RowState + " rows.");
				foreach (OleDbParameter p in cmd.Parameters.m_List)
				{
					DataRowVersion version = row.RowState == DataRowState.Added ? DataRowVersion.Current
						: row.RowState == DataRowState.Deleted ? DataRowVersion.Original : p.SourceVersion;
					p.m_Value = row[p.m_SourceColumn, version];
				}
				if (cmd.ExecuteNonQuery() == 0)
					throw new DBConcurrencyException("Concurrency violation: the " + kind + " affected 0 of the expected 1 records.", null, new DataRow[] { row });
				row.AcceptChanges();
				count++;
			}
			return count;
		}
	}

	/// <summary>
	/// Builds the commands of a one-table SELECT once, when they are asked for: the row is found by
	/// its primary key, and an AutoNumber column is left to the database on insert.
	/// </summary>
	public sealed class OleDbCommandBuilder
	{
		OleDbDataAdapter m_Adapter;

		public OleDbCommandBuilder(OleDbDataAdapter adapter)
		{
			m_Adapter = adapter;
		}

		static OleDbType OleDbTypeOf(Type type)
		{
			return type == typeof(int) ? OleDbType.Integer : type == typeof(bool) ? OleDbType.Boolean
				: type == typeof(double) ? OleDbType.Double : OleDbType.VarChar;
		}

		OleDbCommand NewCommand(SelectSchema schema, string text, bool setColumns, bool keyColumns)
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.Connection = m_Adapter.SelectCommand.Connection;
			cmd.Transaction = m_Adapter.SelectCommand.Transaction;
			List<string> set = new List<string>();
			List<string> where = new List<string>();
			for (int i = 0; i < schema.Columns.Count; i++)
			{
				if (setColumns && schema.Columns[i] != schema.AutoIncrement)
				{
					set.Add("[" + schema.Columns[i] + "]");
					cmd.Parameters.Add(schema.Columns[i], OleDbTypeOf(schema.Types[i]), 0, schema.Columns[i]);
				}
			}
			for (int i = 0; keyColumns && i < schema.Columns.Count; i++)
			{
				if (schema.Keys[i])
				{
					where.Add("[" + schema.Columns[i] + "] = ?");
					cmd.Parameters.Add(schema.Columns[i], OleDbTypeOf(schema.Types[i]), 0, schema.Columns[i]).SourceVersion = DataRowVersion.Original;
				}
			}
			if (keyColumns && where.Count == 0)
				throw new InvalidOperationException("Dynamic SQL generation is not supported against a SelectCommand that does not return any key column information.");
			cmd.CommandText = string.Format(text, schema.Table, string.Join(", ", set),
				string.Join(", ", set.ConvertAll(c => "?")), string.Join(" AND ", where),
				string.Join(", ", set.ConvertAll(c => c + " = ?")));
			return cmd;
		}

		public OleDbCommand GetInsertCommand(bool useColumnsForParameterNames)
		{
			return NewCommand(new SelectSchema(m_Adapter.SelectCommand), "INSERT INTO [{0}] ({1}) VALUES ({2})", true, false);
		}

		public OleDbCommand GetUpdateCommand(bool useColumnsForParameterNames)
		{
			return NewCommand(new SelectSchema(m_Adapter.SelectCommand), "UPDATE [{0}] SET {4} WHERE {3}", true, true);
		}

		public OleDbCommand GetDeleteCommand(bool useColumnsForParameterNames)
		{
			return NewCommand(new SelectSchema(m_Adapter.SelectCommand), "DELETE FROM [{0}] WHERE {3}", false, true);
		}
	}
}
