/*
 * Drives MainForm through its navigation list and locates editors by their Tag keys. It checks
 * that answers survive switching away and back, that they are shared across forms by key, that
 * editing marks the status as modified, and that a departed form's controls are disposed. Find
 * walks the control tree depth first.
 */
using System.Windows.Forms;
using Xunit;

namespace Lanreria.ImmigrationSoftware.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void AnswersAreSharedByKeyAcrossFormsAndMarkTheCaseModified()
        {
            using (MainForm window = new MainForm())
            {
                ListBox navigation = (ListBox)Find(window, control => control is ListBox);
                StatusStrip status = (StatusStrip)Find(window, control => control is StatusStrip);
                // Eight navigation entries are expected, and the indices selected below depend on
                // their order.
                Assert.Equal(8, navigation.Items.Count);
                Assert.Equal("Unsaved case", status.Items[0].Text);

                navigation.SelectedIndex = 3;
                Control last = Find(window, control => "beneficiary.last".Equals(control.Tag));
                last.Text = "Garcia";
                ((ComboBox)Find(window, control => "beneficiary.sex".Equals(control.Tag))).SelectedItem = "Female";
                // Editing either field makes the status text carry the "Modified" prefix before
                // the case name.
                Assert.Equal("Modified — Unsaved case", status.Items[0].Text);

                navigation.SelectedIndex = 2;
                // The controls of the form left behind are disposed, not only removed.
                Assert.True(last.IsDisposed);
                // Entry 2 also has a beneficiary.last field and shows the text typed on entry 3,
                // so answers are held by key rather than in the disposed controls.
                Assert.Equal("Garcia", Find(window, control => "beneficiary.last".Equals(control.Tag)).Text);
                navigation.SelectedIndex = 3;
                Assert.Equal("Female", ((ComboBox)Find(window, control => "beneficiary.sex".Equals(control.Tag))).SelectedItem);

                navigation.SelectedIndex = 7;
                CheckBox photos = (CheckBox)Find(window, control => "check.photos".Equals(control.Tag));
                photos.Checked = true;
                navigation.SelectedIndex = 0;
                // Going away and back rebuilds the checkbox, which must read its checked state
                // back from the case.
                navigation.SelectedIndex = 7;
                Assert.True(((CheckBox)Find(window, control => "check.photos".Equals(control.Tag))).Checked);
            }
        }

        /// <summary>
        /// The first control below parent, depth first, that matches.
        /// </summary>
        private static Control Find(Control parent, System.Predicate<Control> match)
        {
            foreach (Control child in parent.Controls)
            {
                // A child is tested before its descendants, so a match higher in a branch wins
                // over a deeper one, and null comes back when nothing matches.
                if (match(child)) return child;
                Control found = Find(child, match);
                if (found != null) return found;
            }
            return null;
        }
    }
}
