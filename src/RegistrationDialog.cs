/*
 * Builds the registration prompt: an explanatory label, two text boxes placed by AddBox, and three
 * buttons placed by AddButton on one row. Only Register runs code; the other two buttons close
 * through their preset DialogResult. RegisterClicked checks that both boxes hold text, then passes
 * the trimmed pair to LicenseService.Register. That call stores the pair only when it is
 * confirmed, and the dialog closes with OK only after such a success.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// Asks for a user ID and registration key. Register closes with DialogResult.OK once the pair
    /// is confirmed; Continue Trial closes with DialogResult.Ignore; Exit and the window's close
    /// box close with DialogResult.Cancel, which ends the program at start-up.
    /// </summary>
    public class RegistrationDialog : Form
    {
        /// <summary>
        /// Assigned once in the constructor and read only by RegisterClicked.
        /// </summary>
        private TextBox userId;
        private TextBox registrationKey;

        public RegistrationDialog()
        {
            Text = "Register Immigration Forms Software";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(500, 250);
            Font = new Font("Segoe UI", 9F);

            Label intro = new Label();
            intro.Text = "This copy is an unregistered trial. Printouts and previews are marked \"UNREGISTERED TRIAL\".\r\n" +
                "Enter the user ID and registration key you received to register.";
            intro.Location = new Point(20, 18);
            intro.Size = new Size(460, 50);
            Controls.Add(intro);

            // The number is the top of the row. The caption sits 3 units lower so its text lines
            // up with the text inside the box.
            userId = AddBox("User ID", 82);
            registrationKey = AddBox("Registration key", 122);

            // All three buttons are 100 wide at y = 195. At x = 170, 275 and 380 they leave 5-unit
            // gaps, and the last ends at 480, the right edge of the text boxes (155 + 325).
            Button register = AddButton("Register", 170);
            register.Click += new EventHandler(RegisterClicked);
            Button trial = AddButton("Continue Trial", 275);
            trial.DialogResult = DialogResult.Ignore;
            Button exit = AddButton("Exit", 380);
            exit.DialogResult = DialogResult.Cancel;

            // Enter runs the Register checks; Esc, like the Exit button, closes with Cancel.
            AcceptButton = register;
            CancelButton = exit;
        }

        private TextBox AddBox(string label, int y)
        {
            Label caption = new Label();
            caption.Text = label;
            caption.Location = new Point(20, y + 3);
            caption.Size = new Size(130, 22);
            Controls.Add(caption);
            TextBox box = new TextBox();
            box.Location = new Point(155, y);
            box.Size = new Size(325, 25);
            Controls.Add(box);
            return box;
        }

        private Button AddButton(string text, int x)
        {
            Button button = new Button();
            button.Text = text;
            button.Location = new Point(x, 195);
            button.Size = new Size(100, 30);
            Controls.Add(button);
            return button;
        }

        private void RegisterClicked(object sender, EventArgs e)
        {
            // An empty box or a refused pair keeps the dialog open.
            TextBox empty = userId.Text.Trim().Length == 0 ? userId : registrationKey.Text.Trim().Length == 0 ? registrationKey : null;
            // The user ID is tested first, so when both boxes are empty only its warning appears
            // and it gets the focus.
            if (empty != null)
            {
                MessageBox.Show(this, empty == userId ? "Enter your user ID." : "Enter your registration key.", "Registration",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                empty.Focus();
                return;
            }
            // Both values are trimmed again here, so spaces around either value are neither sent
            // nor stored.
            if (!LicenseService.Register(userId.Text.Trim(), registrationKey.Text.Trim()))
            {
                MessageBox.Show(this, "The registration could not be confirmed. Check the user ID and registration key.",
                    "Registration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Leaving without setting a DialogResult keeps the dialog open, with both entries
                // in place for correction.
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
