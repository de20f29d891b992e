/*
 * Builds a fixed-size modal form in code on each call and shows it. The caller's ref value fills
 * the text box. It is overwritten with the edited text only when the dialog closes with OK, so
 * Cancel, Esc or the close box leave it unchanged.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GarraTix
{
    /// <summary>
    /// Small modal dialog asking for one text value.
    /// </summary>
    public static class InputDialog
    {
        /// <summary>
        /// Shows the prompt with a text box holding value; OK hands the text back in value.
        /// </summary>
        public static DialogResult ShowInputDialog(string title, string promptText, ref string value)
        {
            // The using disposes the form and its controls after ShowDialog returns, because a
            // form closed after ShowDialog is hidden, not disposed.
            using (Form form = new Form())
            {
                Label label = new Label { Text = promptText, Location = new Point(10, 10), Size = new Size(380, 40) };
                TextBox textBox = new TextBox { Name = "InputTextBox", Text = value, Location = new Point(10, 55), Size = new Size(380, 20) };
                // Setting DialogResult on each button makes a click close the dialog with that
                // result, without any Click handler.
                Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(234, 90), Size = new Size(75, 25) };
                Button cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(315, 90), Size = new Size(75, 25) };

                form.Text = title;
                form.Name = "InputDialog";
                form.ClientSize = new Size(400, 125);
                form.Controls.AddRange(new Control[] { label, textBox, okButton, cancelButton });
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.AcceptButton = okButton;
                form.CancelButton = cancelButton;

                DialogResult dialogResult = form.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    value = textBox.Text;
                }
                return dialogResult;
            }
        }
    }
}
