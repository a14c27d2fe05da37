/*
 * Builds an in-memory DataSet that holds the company list as four nested levels: Companies rows
 * hold Company rows, which hold DataFolders rows, which hold DataFolderHintPath rows. Each table
 * except the innermost gets a hidden auto-increment key in its own constructor. The DataSet
 * constructor then gives each child table a hidden column for its parent's key and a nested
 * relation named Parent_Child. Rows are added from the top down through the Add…Row methods, which
 * take the parent row. They are read back through the Get…Rows methods, which look up those
 * relation names. TypedTable makes every table create and enumerate its rows as its own row class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Sage.Data.CRE.Connect.Internal
{
    /// <summary>
    /// Typed DataSet of the company list file: Companies → Company → DataFolders → DataFolderHintPath,
    /// nested through hidden key columns, so that the file holds only the four levels of elements.
    /// </summary>
    internal class CompanyList : DataSet
    {
        public CompanyList()
        {
            DataSetName = "CompanyList";
            Tables.Add(new CompaniesDataTable());
            Tables.Add(new CompanyDataTable());
            Tables.Add(new DataFoldersDataTable());
            Tables.Add(new DataFolderHintPathDataTable());
            // These calls create the relations named "Companies_Company", "Company_DataFolders"
            // and "DataFolders_DataFolderHintPath", which the row classes look up by string.
            // Renaming a table therefore breaks those lookups as well.
            Nest(Companies, Company);
            Nest(Company, DataFolders);
            Nest(DataFolders, DataFolderHintPath);
        }

        public CompaniesDataTable Companies { get { return (CompaniesDataTable)Tables["Companies"]; } }

        public CompanyDataTable Company { get { return (CompanyDataTable)Tables["Company"]; } }

        public DataFoldersDataTable DataFolders { get { return (DataFoldersDataTable)Tables["DataFolders"]; } }

        public DataFolderHintPathDataTable DataFolderHintPath { get { return (DataFolderHintPathDataTable)Tables["DataFolderHintPath"]; } }

        private void Nest(DataTable parent, DataTable child)
        {
            // The key comes from AddKey. DataFolderHintPath has none, so it can only be passed as
            // a child.
            DataColumn key = parent.Columns[parent.TableName + "_Id"];
            // The child's column has the same name as the parent's key, so Company ends up with
            // its own "Company_Id" column and a "Companies_Id" column that points at its parent.
            DataColumn foreignKey = child.Columns.Add(key.ColumnName, typeof(int));
            // Hidden columns are not written as elements or attributes. Together with Nested
            // below, this means XML written from the set shows each child element inside its
            // parent and carries no id values.
            foreignKey.ColumnMapping = MappingType.Hidden;
            Relations.Add(new DataRelation(parent.TableName + "_" + child.TableName, key, foreignKey) { Nested = true });
        }

        private static void AddKey(DataTable table)
        {
            DataColumn key = table.Columns.Add(table.TableName + "_Id", typeof(int));
            // The seed and step are left at their defaults of 0 and 1, so a table's first row gets
            // 0 and its second gets 1. Keys are unique only within one table.
            key.AutoIncrement = true;
            key.AllowDBNull = false;
            key.Unique = true;
            key.ColumnMapping = MappingType.Hidden;
        }

        private static object Value(DataRow row, string column)
        {
            object value = row[column];
            // Turning DBNull into null lets the string getters return null for an unset cell. It
            // also lets the int and bool getters fall back with ??.
            return value == DBNull.Value ? null : value;
        }

        public class CompaniesDataTable : TypedTable<CompaniesRow>
        {
            public CompaniesDataTable() : base("Companies", b => new CompaniesRow(b))
            {
                // Companies has only its key, so a row added through AddCompaniesRow carries
                // nothing but a new key value.
                AddKey(this);
            }

            public CompaniesRow AddCompaniesRow()
            {
                return AddTypedRow();
            }
        }

        public class CompanyDataTable : TypedTable<CompanyRow>
        {
            public CompanyDataTable() : base("Company", b => new CompanyRow(b))
            {
                Columns.Add("CompanyId", typeof(string));
                Columns.Add("CompanyName", typeof(string));
                AddKey(this);
            }

            public CompanyRow AddCompanyRow(string CompanyId, string CompanyName, CompaniesRow parentCompaniesRowByCompanies_Company)
            {
                CompanyRow row = NewTypedRow();
                row["CompanyId"] = CompanyId;
                row["CompanyName"] = CompanyName;
                // Setting the parent copies the parent's Companies_Id value into this row's hidden
                // column, which places the row under that parent.
                row.SetParentRow(parentCompaniesRowByCompanies_Company);
                return AddTypedRow(row);
            }
        }

        public class DataFoldersDataTable : TypedTable<DataFoldersRow>
        {
            public DataFoldersDataTable() : base("DataFolders", b => new DataFoldersRow(b))
            {
                AddKey(this);
            }

            public DataFoldersRow AddDataFoldersRow(CompanyRow parentCompanyRowByCompany_DataFolders)
            {
                DataFoldersRow row = NewTypedRow();
                row.SetParentRow(parentCompanyRowByCompany_DataFolders);
                return AddTypedRow(row);
            }
        }

        public class DataFolderHintPathDataTable : TypedTable<DataFolderHintPathRow>
        {
            /// <summary>
            /// No key is added because nothing nests under this table.
            /// </summary>
            public DataFolderHintPathDataTable() : base("DataFolderHintPath", b => new DataFolderHintPathRow(b))
            {
                Columns.Add("DataFolderHintPathId", typeof(string));
                Columns.Add("DataFolderPath", typeof(string));
                Columns.Add("Description", typeof(string));
                Columns.Add("DataFolderType", typeof(int));
                Columns.Add("Hide", typeof(bool));
            }

            public DataFolderHintPathRow AddDataFolderHintPathRow(string DataFolderHintPathId, string DataFolderPath, string Description, int DataFolderType,
                bool Hide, DataFoldersRow parentDataFoldersRowByDataFolders_DataFolderHintPath)
            {
                DataFolderHintPathRow row = NewTypedRow();
                row["DataFolderHintPathId"] = DataFolderHintPathId;
                row["DataFolderPath"] = DataFolderPath;
                row["Description"] = Description;
                row["DataFolderType"] = DataFolderType;
                row["Hide"] = Hide;
                row.SetParentRow(parentDataFoldersRowByDataFolders_DataFolderHintPath);
                return AddTypedRow(row);
            }
        }

        public class CompaniesRow : DataRow
        {
            internal CompaniesRow(DataRowBuilder builder) : base(builder) { }

            public CompanyRow[] GetCompanyRows()
            {
                // The cast succeeds because TypedTable.GetRowType reports CompanyRow, so the child
                // table builds its row arrays with that element type.
                return (CompanyRow[])GetChildRows(Table.ChildRelations["Companies_Company"]);
            }
        }

        public class CompanyRow : DataRow
        {
            internal CompanyRow(DataRowBuilder builder) : base(builder) { }

            public string CompanyId { get { return (string)Value(this, "CompanyId"); } }

            public string CompanyName { get { return (string)Value(this, "CompanyName"); } }

            public DataFoldersRow[] GetDataFoldersRows()
            {
                return (DataFoldersRow[])GetChildRows(Table.ChildRelations["Company_DataFolders"]);
            }
        }

        public class DataFoldersRow : DataRow
        {
            internal DataFoldersRow(DataRowBuilder builder) : base(builder) { }

            public DataFolderHintPathRow[] GetDataFolderHintPathRows()
            {
                return (DataFolderHintPathRow[])GetChildRows(Table.ChildRelations["DataFolders_DataFolderHintPath"]);
            }
        }

        public class DataFolderHintPathRow : DataRow
        {
            internal DataFolderHintPathRow(DataRowBuilder builder) : base(builder) { }

            public string DataFolderHintPathId { get { return (string)Value(this, "DataFolderHintPathId"); } }

            public string DataFolderPath { get { return (string)Value(this, "DataFolderPath"); } }

            public string Description { get { return (string)Value(this, "Description"); } }

            /// <summary>
            /// A row whose DataFolderType cell is DBNull reads as 0, and one with an unset Hide
            /// cell reads as false.
            /// </summary>
            public int DataFolderType { get { return (int)(Value(this, "DataFolderType") ?? 0); } }

            public bool Hide { get { return (bool)(Value(this, "Hide") ?? false); } }
        }

        /// <summary>
        /// A table whose rows are of one typed row class.
        /// </summary>
        public class TypedTable<TRow> : DataTable, IEnumerable<TRow> where TRow : DataRow
        {
            /// <summary>
            /// NewRowFromBuilder calls this factory, so every row that DataTable creates for this
            /// table is a TRow.
            /// </summary>
            private readonly Func<DataRowBuilder, TRow> _newRow;

            protected TypedTable(string name, Func<DataRowBuilder, TRow> newRow) : base(name)
            {
                _newRow = newRow;
            }

            protected TRow NewTypedRow()
            {
                // NewRow goes through NewRowFromBuilder, which is why this cast holds.
                return (TRow)NewRow();
            }

            protected TRow AddTypedRow(TRow row = null)
            {
                // Passing null adds a row with default values, which AddCompaniesRow relies on.
                row = row ?? NewTypedRow();
                Rows.Add(row);
                return row;
            }

            public IEnumerator<TRow> GetEnumerator()
            {
                // Rows are cast one by one and yielded in their order in the Rows collection.
                return Rows.Cast<TRow>().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            protected override Type GetRowType()
            {
                return typeof(TRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return _newRow(builder);
            }

            protected override DataTable CreateInstance()
            {
                // Clone and Copy create the new table through this method. It needs the concrete
                // table type to have a public parameterless constructor, which all four tables
                // here have.
                return (DataTable)Activator.CreateInstance(GetType());
            }
        }
    }
}
