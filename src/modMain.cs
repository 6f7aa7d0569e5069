/*
 * Converts a dBASE table to semicolon-separated text. Main reads the source and destination from
 * the command line, loads every row through the ODBC dBASE driver into a DataTable, formats each
 * field, and writes the whole text in one call; exceptions are shown in a message box.
 */
using System;
using System.Data;
using System.Data.Odbc;
using Microsoft.VisualBasic;

namespace DBF2CSV
{
    internal static class modMain
    {
        /// <summary>
        /// Entry point, erstellt aus DBF-Datei eine CSV-Datei.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            string[] aCommands = Environment.GetCommandLineArgs();

            // Index 0 holds the program path, so with one argument the upper bound is 1 and the
            // program stops.
            if (aCommands.GetUpperBound(0) < 2)
            {
                Interaction.MsgBox("Parameter angeben!");
                return;
            }
            string strSource = aCommands[1];
            string strDest = aCommands[2];

            try
            {
                DataTable table;
                // The source argument is placed directly into the SQL text as the table name.
                string sql = "SELECT * FROM " + strSource;
                using (OdbcDataAdapter dataAdapter = new OdbcDataAdapter(sql, "Driver={Microsoft dBASE Driver (*.dbf)};" + "DriverID=277;DELETED=YES;"))
                {
                    using (DataSet ds = new DataSet())
                    {
                        // The schema gives the table its column types before Fill loads the rows.
                        dataAdapter.FillSchema(ds, SchemaType.Mapped);
                        dataAdapter.Fill(ds);
                        table = ds.Tables[0];
                    }
                }
                System.Text.StringBuilder output = new System.Text.StringBuilder();
                for (int row = 0; row <= table.Rows.Count - 1; row++)
                {
                    for (int column = 0; column <= table.Columns.Count - 1; column++)
                    {
                        // A DBNull value gives an empty string, so a null field becomes an empty
                        // field between separators. A field holding the separator, a quote or a
                        // line break is quoted, its quotes doubled.
                        string field = table.Rows[row][column].ToString();
                        if (field.IndexOfAny(new char[] { ';', '"', '\r', '\n' }) >= 0)
                        {
                            field = "\"" + field.Replace("\"", "\"\"") + "\"";
                        }
                        output.Append(field);
                        if (column < table.Columns.Count - 1)
                        {
                            output.Append(";");
                        }
                    }
                    // Breaks go only between rows, so there is no header or trailing break, and
                    // zero rows give an empty file.
                    if (row < (table.Rows.Count - 1))
                    {
                        output.Append("\r\n");
                    }
                }

                // write to CSV file
                new My.MyComputer().FileSystem.WriteAllText(strDest, output.ToString(), false, System.Text.Encoding.Default);
            }
            catch (Exception ex)
            {
                // If reading fails, the write is never reached and no file is written.
                Interaction.MsgBox(ex.Message);
            }
        }
    }
}
