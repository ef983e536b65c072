/*
 * Checks forms for layout faults: each form is shown on the UI thread, owned by the main window,
 * and walked for visible sibling controls placed at the same location and for buttons, labels, tab
 * pages and menu items with empty text. Faults collects the messages, recursing through controls
 * with All and through tool strip items with Items, and also reaches context menus kept in the
 * form's fields. Opened runs a factory through the fixture's OnUI, puts a bare control into a host
 * form, and waits with a time limit, so a modal box or a failing Load fails the test instead of
 * hanging it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The forms whose designer reads its layout from resources, opened in the running program as its code
    /// opens them: no two visible controls share a place and every visible button, label, tab and menu item
    /// has a text.
    /// </summary>
    public class FormLayoutTests : IClassFixture<MainWindowFixture>
    {
        readonly MainWindowFixture W;
        public FormLayoutTests(MainWindowFixture W) { this.W = W; }

        /// <summary>
        /// Depth first, each parent before its children, without p itself: a panel holding a button
        /// yields the panel, then the button.
        /// </summary>
        static IEnumerable<Control> All(Control p) { return p.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))); }

        static IEnumerable<ToolStripItem> Items(ToolStripItemCollection c)
        {
            // Drop-down items are followed into their submenus; any other item yields only itself.
            return c.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem ? Items(((ToolStripDropDownItem)i).DropDownItems) : new ToolStripItem[0]));
        }

        static List<string> Faults(Form f)
        {
            var Faults = new List<string>();
            // The form itself plus every visible descendant. Nested forms such as MDI children are
            // skipped, so their controls are reported under their own form's name.
            foreach (Control p in new[] { (Control)f }.Concat(All(f)).Where(c => c.Visible && !(c is Form && c != f)))
            {
                // Only undocked children outside a FlowLayoutPanel are compared, because docking
                // and flow layout set positions themselves. Two labels both at (8,8) give "name:
                // label1, label2 at {X=8,Y=8}".
                foreach (var Same in p.Controls.Cast<Control>().Where(c => c.Visible && !(c is Form) && c.Dock == DockStyle.None && !(p is FlowLayoutPanel)).GroupBy(c => c.Location).Where(g => g.Count() > 1))
                    Faults.Add(f.Name + ": " + string.Join(", ", Same.Select(c => c.Name)) + " at " + Same.Key);
                // Check boxes and radio buttons may have no text. The text rule covers other
                // buttons, labels and tab pages.
                if ((p is ButtonBase && !(p is CheckBox) && !(p is RadioButton) || p is Label || p is TabPage) && p != f && string.IsNullOrEmpty(p.Text))
                    Faults.Add(f.Name + ": " + p.Name + " has no text");
            }
            // Context menus are not in the Controls tree, so every instance field whose type is a
            // ContextMenuStrip is read by reflection. Null fields are dropped.
            var Menus = f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Where(fi => typeof(ContextMenuStrip).IsAssignableFrom(fi.FieldType)).Select(fi => (ToolStrip)fi.GetValue(f)).Where(m => m != null);
            // Available is used rather than Visible, since Visible is false for an item whose menu
            // is not shown. Only ToolStripMenuItem entries are checked, so separators pass.
            foreach (ToolStrip Strip in All(f).OfType<ToolStrip>().Concat(Menus))
                foreach (ToolStripItem Item in Items(Strip.Items).Where(i => i is ToolStripMenuItem && i.Available && string.IsNullOrEmpty(i.Text)))
                    Faults.Add(f.Name + ": menu item " + Item.Name + " has no text");
            return Faults;
        }

        static object New(string Type, params object[] Args)
        {
            // "N.F@Asm" loads assembly Asm and type N.F, and throwing when the type is missing.
            // The first constructor, public or not, whose parameter count matches Args is invoked.
            // Argument types are not compared.
            string[] Parts = Type.Split('@');
            return Assembly.Load(Parts[1]).GetType(Parts[0], true).GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(c => c.GetParameters().Length == Args.Length).Invoke(Args);
        }

        List<string> Opened(Func<object> Make)
        {
            // A form that leaves the UI thread in a modal box fails, without waiting for it; so does a Load that throws,
            // which runs from the window's show message: its exception goes to the thread-exception handler, not out of Show.
            Exception Thrown = null;
            // Subscribed before the form is shown and removed in the finally at 66, so only
            // exceptions from this form are caught.
            System.Threading.ThreadExceptionEventHandler Caught = (s, e) => Thrown = e.Exception;
            Application.ThreadException += Caught;
            // The work runs through Task.Run so this thread can stop waiting after a time limit
            // while OnUI blocks on the UI thread.
            var Run = System.Threading.Tasks.Task.Run(() => W.OnUI(() =>
            {
                object Made = Make();
                // A control that is not a form is given a host form of its own size.
                Form Shown = Made as Form ?? new Form { ClientSize = ((Control)Made).Size, Controls = { (Control)Made } };
                // The form is closed even when Faults throws.
                try { Shown.Show(W.Main); return Faults(Shown); } finally { Shown.Close(); }
            }));
            // Wait takes milliseconds. Without this check, Run.Result would block forever on a
            // stuck form.
            try { Assert.True(Run.Wait(20000), "A form left the UI thread stuck"); } finally { Application.ThreadException -= Caught; }
            Assert.True(Thrown == null, "Showing the form threw: " + Thrown);
            return Run.Result;
        }

        [Fact]
        public void Main_window_views_and_menus_have_their_places_and_texts()
        {
            // The MDI child views and the main window itself, all read on the UI thread.
            Assert.Empty(W.OnUI(() => W.Main.MdiChildren.SelectMany(Faults).Concat(Faults(W.Main)).ToList()));
        }

        [Fact]
        public void Dialogs_open_with_their_controls_laid_out_and_named()
        {
            var Faults = new List<string>();
            Faults.AddRange(Opened(() => New("DataNetR3.DefineSensorsForm@DataSuite", DataNetBase.Settings.SettingsFile.BaseSettings.DefinedSensorList)));
            Faults.AddRange(Opened(() => New("DataNetR3.LanguageForm@DataSuite")));
            Faults.AddRange(Opened(() => New("DataNetR3.ContactForm@DataSuite", New("DataNetBase.ContactInformation@DataNetBase"))));
            Faults.AddRange(Opened(() => New("DataNetR3.DeviceDetectionForm@DataSuite", W.Main)));
            Faults.AddRange(Opened(() => New("DataNetR3.FunctionsParametersForm@DataSuite")));
            Faults.AddRange(Opened(() => New("DataNetR3.SignReportForm@DataSuite")));
            Faults.AddRange(Opened(() => New("DataNetR3.DebugButtonInfoForm@DataSuite", new DataNetR3.DebugButtonInformation())));
            // Each of the three modes opens a separate form, and the faults of every one are
            // added.
            foreach (DataNetR3.FormModeEnum Mode in new[] { DataNetR3.FormModeEnum.EMail, DataNetR3.FormModeEnum.SMS, DataNetR3.FormModeEnum.Contacts })
                Faults.AddRange(Opened(() => new DataNetR3.NotificationsSetupForm(Mode)));
            // The constructor is chosen by parameter count alone, so null fills the second
            // reference parameter.
            Faults.AddRange(Opened(() => New("DataNetAPI.SetupForm@DataNetAPI", new DataNetAPI.DataNetDevice(), null)));
            Faults.AddRange(Opened(() => New("DorbeRio.Forms.ML2.Setup.Display@DorbeRio")));
            Faults.AddRange(Opened(() => New("DorbeRio.Forms.Common.Setup.OptionControls.PushToRunDelayOption@DorbeRio")));
            // Faults from all dialogs are gathered before this one assertion, so a run reports all
            // of them together.
            Assert.Empty(Faults);
        }
    }
}
