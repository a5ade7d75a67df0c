/*
 * Runs a SELECT query against a password-protected Access database file through the Jet OLE DB
 * provider and returns the first result table. AccessSelectQuery first calls DBConnect, which
 * builds the connection string, opens a new connection and stores it in the static field
 * m_OleDatabase. The query then runs on that same field and closes the connection when it is done.
 * Failures are written to the console and come back as false or null rather than as exceptions.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows;

namespace Braledor.Util
{
    public class AccessDB
    {
        // sFilePathName : DB위치 및 파일명
        // sDBId : DB Id
        // sDBPwd : DB Pw
        static OleDbConnection m_OleDatabase;
        static bool DBConnect(string sFilePathName, string sDBId, string sDBPwd)
        {
            bool rtn = false;

            // Placeholders of the form {(NAME)} are swapped for real values below by plain string
            // replacement, so the path and password are inserted exactly as given.
            string sOleConnectionFormat = "Provider=Microsoft.Jet.OLEDB.4.0;"
            + "Data Source={(FILENAME)};"
            + "Jet OLEDB:Database Password={(PASSWORD)}";

            try
            {
                // A missing file returns false before any connection is attempted.
                if (!File.Exists(sFilePathName)) return false;

                sOleConnectionFormat = sOleConnectionFormat.Replace("{(FILENAME)}", sFilePathName);
                sOleConnectionFormat = sOleConnectionFormat.Replace("{(PASSWORD)}", sDBPwd);
                sOleConnectionFormat = sOleConnectionFormat.Replace("{(ID)}", sDBId);

                m_OleDatabase = new OleDbConnection(sOleConnectionFormat);
                m_OleDatabase.Open();
                if (m_OleDatabase.State == ConnectionState.Open) 
                    rtn = true;
                else
                    rtn = false;
            }

            catch (Exception e)
            {
                string sDebug = e.ToString();
                Console.WriteLine(sDebug);
                rtn = false;

            }

            return rtn;
        }

        public static DataTable AccessSelectQuery(string sFilePathName, string sAccessId, string sAccessPwd, string sQuery)
        {
            // Stays null when the file is missing, the connection fails or the query throws.
            DataTable rtnTable = null;

            if (DBConnect(sFilePathName, sAccessId, sAccessPwd))
            {
                DataSet dataset = new DataSet();
                try
                {
                    // DBConnect has already opened the connection; this reopens it only if it has
                    // closed by the time the query runs.
                    if (m_OleDatabase.State == ConnectionState.Closed) m_OleDatabase.Open();

                    OleDbDataAdapter adapter = new OleDbDataAdapter();
                    adapter.SelectCommand = new OleDbCommand(sQuery, m_OleDatabase);

                    adapter.Fill(dataset);
                    m_OleDatabase.Close();
                    // Fill has already copied the rows into memory, so the table stays readable
                    // after the close above; only the first table of the set is returned.
                    rtnTable = dataset.Tables[0];
                }
                catch (Exception e)
                {
                    string sDebug = e.ToString();
                    Console.WriteLine(sDebug);
                    m_OleDatabase.Close();
                }
            }

            return rtnTable;
        }
    }
}
