/*
 * Click handlers that each send one CL command to IBM i over ODBC by calling QSYS.QCMDEXC through
 * the connection string named Security: one clears a source member, the other imports a delimited
 * stream file and appends its records. Each handler opens its own connection, runs the call once
 * and shows any exception in a message box.
 */
namespace CopyTextFileToAS400
{
    using System;
    using System.Configuration;
    using System.Data.Odbc;
    using System.Windows;
    using System.Windows.Controls;

    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            this.InitializeComponent();
        }

        private void btnClrMember_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                String SecConStr = ConfigurationManager.ConnectionStrings["Security"].ConnectionString;
                using OdbcConnection SecurityCon = new OdbcConnection(SecConStr);

                //batch command to clear the existing member in the program object
                string cmd1 = "call qsys.qcmdexc ('clrpfm file(Tfrlib/QRPGLESRC) mbr(MONTHEND)', 0000000043.00000)";
                // The second QCMDEXC argument is the length of the CL command text, written as a
                // fixed-width decimal.
                OdbcCommand cmd2 = new OdbcCommand(cmd1, SecurityCon);
                cmd2.CommandType = System.Data.CommandType.Text;

                //connection open and execute the command.
                SecurityCon.Open();
                cmd2.ExecuteNonQuery();
                SecurityCon.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error occured." + ex.Message);
            }
        }

        private void btnUploadText_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String SecConStr = ConfigurationManager.ConnectionStrings["Security"].ConnectionString;
                using OdbcConnection SecurityCon = new OdbcConnection(SecConStr);
                //batch command to upload text to the program object
                string cmd1 = string.Format("CPYFRMIMPF FROMSTMF(''{0}'') TOFILE(TFRLIB/xyz) MBROPT(*ADD) RCDDLM(*CRLF) FLDDLM(''{1}'') RPLNULLVAL(*FLDDFT) ", "/TESTING/inputxyz.txt", "%");
                //00000000043.00000
                string length = cmd1.Length.ToString();
                // The CL text sits inside an SQL string literal, so the doubled quotes around
                // FROMSTMF and FLDDLM add four characters that QCMDEXC never receives; subtracting
                // 4 gives the real length.
                length = (Convert.ToInt16(length) - 4).ToString();
                // Lengths under 100 get a leading zero, so 43 becomes 043 and the argument reads
                // 0000000043.00000, matching the form used in the clear handler.
                string cmd = String.Format("CALL QSYS.QCMDEXC('{0}',0000000{1}.00000)", cmd1, (Convert.ToInt16(length) < 100 ? "0" + length : length));
                OdbcCommand cmd2 = new OdbcCommand(cmd, SecurityCon);

                cmd2.CommandType = System.Data.CommandType.Text;

                //connection open and execute the command.
                SecurityCon.Open();
                cmd2.ExecuteNonQuery();
                SecurityCon.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error occured." + ex.Message);
            }
        }
    }
}
