/*
 * Shows a fixed dialog where the user picks a ReachView CSV and a rover observation file, then
 * converts them. The Browse buttons only fill the text boxes. Convert checks the CSV path, asks
 * where to save the XML and passes all three paths to ProjectConverter.Convert. It reports the
 * point count or the failure message in a message box.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Torvoza.ReachViewCSVToEZSurvXMLProject
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
        }

        private void buttonBrowseCSVFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    textBoxCSVFile.Text = dialog.FileName;
            }
        }

        private void buttonBrowseObsFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    textBoxObsFile.Text = dialog.FileName;
            }
        }

        private void buttonConvert_Click(object sender, EventArgs e)
        {
            string strCSVFile = textBoxCSVFile.Text.Trim();
            // Only the CSV path is checked here; the observation path is passed on trimmed as
            // typed, even if empty.
            if (strCSVFile.Length == 0 || !File.Exists(strCSVFile))
            {
                MessageBox.Show(this, "Choose an existing ReachView CSV file first.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "XML files (*.xml)|*.xml";
                // GetFullPath comes first so that a bare or relative name still yields a folder.
                // The suggested name swaps the CSV's extension for .xml, so points.csv gives
                // points.xml.
                dialog.InitialDirectory = Path.GetDirectoryName(Path.GetFullPath(strCSVFile));
                dialog.FileName = Path.GetFileNameWithoutExtension(strCSVFile) + ".xml";
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;

                // Any exception from decoding or saving ends in the error box, and the form stays
                // open for another try.
                try
                {
                    int iPoints = ProjectConverter.Convert(strCSVFile, textBoxObsFile.Text.Trim(), dialog.FileName);
                    MessageBox.Show(this, iPoints + " points written to " + dialog.FileName, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "The conversion failed: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
