/*
 * Extension methods on IDbConnection that run raw SQL through Dapper's ExecuteReader and copy the
 * whole result into a DataTable named "Table". One method copies column names as they come; the
 * other lowercases them first.
 */
using Dapper;
using System;
using System.Data;
using System.Data.Common;

namespace PriroLin.BaseApplication
{
    public static class DapperHelper
    {
        public static DataTable QueryDataTable(this IDbConnection idbConnection, string sql)
        {
            DataTable dt = new DataTable("Table");
            using IDataReader idr = idbConnection.ExecuteReader(sql);

            // Load builds the columns from the reader's schema and reads every row.
            dt.Load(idr);
            return dt;

        }

        /// <summary>
        /// 获取大小写不敏感的表
        /// </summary>
        /// <param name="idbConnection"></param>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static DataTable QueryDataTableLower(this IDbConnection idbConnection, string sql)
        {
            DataTable dataTable = new DataTable("Table");
            IDataReader idr = idbConnection.ExecuteReader(sql);

            try
            {
                int length = idr.FieldCount;
                for (int index = 0; index < length; ++index)
                {
                    // Each column keeps its field type, but its name is lowercased, so "UserName"
                    // becomes "username".
                    dataTable.Columns.Add(idr.GetName(index).ToLower(), idr.GetFieldType(index));
                }
                // BeginLoadData turns off notifications, index upkeep and constraint checks while
                // rows are loaded, and EndLoadData turns them back on.
                dataTable.BeginLoadData();
                // One buffer is reused for every row; passing true to LoadDataRow marks each new
                // row as Unchanged.
                object[] objArray = new object[length];
                while (idr.Read())
                {
                    idr.GetValues(objArray);
                    dataTable.LoadDataRow(objArray, true);
                }
                idr.Close();
                idr.Dispose();
                dataTable.EndLoadData();
                return dataTable;
            }
            finally
            {
                idr?.Dispose();
            }
        }


    }
}
