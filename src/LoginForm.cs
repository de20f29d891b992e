/*
 * A modal login dialog built in code. The caller shows it, checks IsCancelled, and then reads the
 * trimmed user name and the untrimmed password. Only a click on OK, or Enter through AcceptButton,
 * clears IsCancelled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarraTix
{
    /// <summary>
    /// Modal login dialog asking for the shop user name and password.
    /// </summary>
    public class LoginForm : Form
    {
        private TextBox UsernameTextBox;
        private TextBox PasswordTextBox;
        private Button OkButton;
        private Button CancelLoginButton;

        /// <summary>
        /// True unless the dialog was closed with OK.
        /// </summary>
        public bool IsCancelled { get; private set; } = true;

        public LoginForm()
        {
            InitializeComponent();
        }

        public string Username()
        {
            // Only the user name is trimmed; spaces in a password are kept.
            return this.UsernameTextBox.Text.Trim();
        }

        public string Password()
        {
            return this.PasswordTextBox.Text;
        }

        #region Controls

        private void InitializeComponent()
        {
            this.UsernameTextBox = new TextBox { Name = "UsernameTextBox", Location = new Point(120, 20), Size = new Size(200, 20) };
            this.PasswordTextBox = new TextBox { Name = "PasswordTextBox", Location = new Point(120, 55), Size = new Size(200, 20), UseSystemPasswordChar = true };
            this.OkButton = new Button { Name = "OkButton", Text = "OK", Location = new Point(164, 95), Size = new Size(75, 25), DialogResult = DialogResult.OK };
            this.CancelLoginButton = new Button { Name = "CancelLoginButton", Text = "Abbrechen", Location = new Point(245, 95), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            this.OkButton.Click += new EventHandler(this.OkButton_Click);

            this.Controls.Add(new Label { Text = "Benutzername:", Location = new Point(15, 23), AutoSize = true });
            this.Controls.Add(new Label { Text = "Passwort:", Location = new Point(15, 58), AutoSize = true });
            this.Controls.Add(this.UsernameTextBox);
            this.Controls.Add(this.PasswordTextBox);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.CancelLoginButton);

            this.AcceptButton = this.OkButton;
            this.CancelButton = this.CancelLoginButton;
            this.ClientSize = new Size(340, 135);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Anmeldung am Shop";
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            this.IsCancelled = false;
        }

        #endregion
    }
}
