/*
 * A modal settings dialog built in code. The constructor loads the checkbox from Settings.Default.
 * Only the OK click writes it back, encrypts a non-empty password into SalesRepLogin and saves,
 * and that happens before the dialog closes with OK; Cancel leaves the settings untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GarraTix.Properties;

namespace GarraTix
{
    /// <summary>
    /// Edits the user settings the program reads: emptying the list after transmission and the
    /// sales rep's password (stored encrypted in SalesRepLogin).
    /// </summary>
    public class OptionsForm : Form
    {
        private CheckBox EmptyListAfterOrderTransmissionCheckBox;
        private TextBox SalesRepPasswordTextBox;
        private Button OkButton;
        private Button CancelOptionsButton;

        public OptionsForm()
        {
            InitializeComponent();
            // The password box always starts empty, so the stored password is never shown.
            this.EmptyListAfterOrderTransmissionCheckBox.Checked = Settings.Default.EmptyListAfterOrderTransmission;
        }

        #region Controls

        private void InitializeComponent()
        {
            this.EmptyListAfterOrderTransmissionCheckBox = new CheckBox { Name = "EmptyListAfterOrderTransmissionCheckBox", Text = "Liste nach Übertragung in den Warenkorb leeren", Location = new Point(15, 15), Size = new Size(360, 24) };
            this.SalesRepPasswordTextBox = new TextBox { Name = "SalesRepPasswordTextBox", Location = new Point(175, 52), Size = new Size(200, 20), UseSystemPasswordChar = true };
            this.OkButton = new Button { Name = "OkButton", Text = "OK", Location = new Point(219, 95), Size = new Size(75, 25), DialogResult = DialogResult.OK };
            this.CancelOptionsButton = new Button { Name = "CancelOptionsButton", Text = "Abbrechen", Location = new Point(300, 95), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            this.OkButton.Click += new EventHandler(this.OkButton_Click);

            this.Controls.Add(this.EmptyListAfterOrderTransmissionCheckBox);
            this.Controls.Add(new Label { Text = "Passwort Außendienst:", Location = new Point(15, 55), AutoSize = true });
            this.Controls.Add(this.SalesRepPasswordTextBox);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.CancelOptionsButton);

            this.AcceptButton = this.OkButton;
            this.CancelButton = this.CancelOptionsButton;
            this.ClientSize = new Size(390, 135);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Einstellungen";
        }

        /// <summary>
        /// Saves the settings; an empty password box leaves the stored password as it is.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            Settings.Default.EmptyListAfterOrderTransmission = this.EmptyListAfterOrderTransmissionCheckBox.Checked;
            if (this.SalesRepPasswordTextBox.Text.Length > 0)
            {
                // The tests write SalesRepLogin with the same Encrypt call and key argument, so
                // values from either place match.
                Settings.Default.SalesRepLogin = this.SalesRepPasswordTextBox.Text.Encrypt("ENCRYPTION_KEY_PLACEHOLDER");
            }
            Settings.Default.Save();
        }

        #endregion
    }
}
