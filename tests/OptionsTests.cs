using System.Drawing;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using BeldeNia;
using BeldeNiaLib;
using CustomControls;
using Xunit;

// Windows Forms controls are made on one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BeldeNia.Tests
{
    /// <summary>
    /// The forms load RSC/ from the base directory plus "RSC/...". The test runner's base
    /// directory has no closing separator, so RSC/ is copied where those paths then point.
    /// </summary>
    internal static class Gui
    {
        /// <summary>
        /// One English language set is shared by every GUI test.
        /// </summary>
        internal static readonly Language.LanguageOptions English = new Language.LanguageOptions("EN");

        static Gui()
        {
            string dir = System.AppDomain.CurrentDomain.BaseDirectory;
            // With no closing separator, base "/out/bin" plus "RSC/icon.ico" gives
            // "/out/binRSC/icon.ico", so the icon is copied there.
            if (!dir.EndsWith("/") && !dir.EndsWith("\\"))
            {
                Directory.CreateDirectory(dir + "RSC");
                // Overwrite is on, so a second run over the same output does not fail on an
                // existing file.
                File.Copy(Path.Combine(dir, "RSC", "icon.ico"), dir + "RSC/icon.ico", true);
            }
        }
    }

    public class OptionsTests
    {
        private static readonly Language.LanguageOptions English = Gui.English;

        [Fact]
        public void MainOptionsXmlRoundTripKeepsColoursAndKeyBindings()
        {
            var o = new Misc.MainOptions();
            // The defaults hold 16 key bindings and 10 move colours, and the round trip must keep
            // both counts.
            Assert.Equal(16, o.KeysOpts.KeysBinddings.Count);
            Assert.Equal(10, o.GraphicOpts.MoveColors.Length);
            Assert.Equal("File", o.LanguageOptions.StrKeys[Language.LanguageOptions.StrKey.FILE_TAB]);
            o.GraphicOpts.RapidColor = Color.FromArgb(10, 20, 30, 40);
            o.GraphicOpts.MoveColors[3] = Color.Gold;
            o.KeysOpts.KeysBinddings[Misc.KeyBindingsOptions.Functions.Save] = Keys.F2;
            o.Filter = Misc.MainOptions.FilterType.TOOL;
            o.GraphicOpts.RefreshTime = 60;

            var xs = new XmlSerializer(typeof(Misc.MainOptions));
            var sw = new StringWriter();
            xs.Serialize(sw, o);
            var r = (Misc.MainOptions)xs.Deserialize(new StringReader(sw.ToString()));

            // Colours are compared by ToArgb because Color equality also compares the name, and
            // Color.Gold is not equal to the same ARGB built from numbers.
            Assert.Equal(Color.FromArgb(10, 20, 30, 40).ToArgb(), r.GraphicOpts.RapidColor.ToArgb());
            Assert.Equal(Color.Gold.ToArgb(), r.GraphicOpts.MoveColors[3].ToArgb());
            Assert.Equal(10, r.GraphicOpts.MoveColors.Length);
            Assert.Equal(Keys.F2, r.KeysOpts.KeysBinddings[Misc.KeyBindingsOptions.Functions.Save]);
            // SaveAs was never set, so after the round trip it still has its default of
            // Ctrl+Shift+S.
            Assert.Equal(Keys.Control | Keys.Shift | Keys.S, r.KeysOpts.KeysBinddings[Misc.KeyBindingsOptions.Functions.SaveAs]);
            Assert.Equal(16, r.KeysOpts.KeysBinddings.Count);
            Assert.Equal(Misc.MainOptions.FilterType.TOOL, r.Filter);
            Assert.Equal(60, r.GraphicOpts.RefreshTime);
        }

        /// <summary>Sets a drop-down row and raises the grid's value-changed event, as an edit in the grid does.</summary>
        private static void Choose(MachWizard w, MachWizard.WizardProperty row, object value)
        {
            CustomClass c = (CustomClass)w.Grid.SelectedObject;
            CustomProperty p = c[(int)row];
            // An int sets a drop-down's ID directly. A string goes through the converter. Any
            // other value replaces the property value.
            if (value is int id) ((StrList)p.PropertyValue).ID = id;
            else if (value is string text)
            {
                // Through the row's drop-down converter, as a choice in the grid.
                var pd = System.ComponentModel.TypeDescriptor.GetProperties(c).Cast<System.ComponentModel.PropertyDescriptor>().Single(d => d.DisplayName.Replace('\u200B', '\t') == p.Name && d.Category.Replace('\u200B', '\t') == p.Category);
                pd.SetValue(c, pd.Converter.ConvertFromInvariantString(text));
            }
            else p.PropertyValue = value;
            // The protected change handler is invoked by reflection. The wizard only recomputes
            // its params when this event fires, and the event args carry nulls.
            typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(w.Grid, new object[] { new PropertyValueChangedEventArgs(null, null) });
        }

        [Fact]
        public void MachWizardChoicesGiveTheWizardParams()
        {
            using (var w = new MachWizard(English))
            {
                // These are the wizard's starting choices.
                Assert.Equal(Machine.WizardMachType.w3A, w.wParams.MachType);
                Assert.Equal(Machine.WizardIsoType.GCODE_EXTENDED, w.wParams.IsoType);

                Choose(w, MachWizard.WizardProperty.AXIS_TYPE, 2);
                Choose(w, MachWizard.WizardProperty.KIN_TYPE, 2);
                Choose(w, MachWizard.WizardProperty.AXIS_CONFIG, 3);
                Choose(w, MachWizard.WizardProperty.ISO_TYPE, "GCODE BMACROS");
                Choose(w, MachWizard.WizardProperty.INCLUDE_KIN, true);
                // Axis type 2, kinematics type 2 and layout 3 give the 5-axis head-head BC
                // machine.
                Assert.Equal(Machine.WizardMachType.w5AHH_BC, w.wParams.MachType);
                Assert.Equal(Machine.WizardIsoType.GCODE_BMACROS, w.wParams.IsoType);
                Assert.True(w.wParams.IncludeKin);

                Choose(w, MachWizard.WizardProperty.AXIS_TYPE, 1);
                Choose(w, MachWizard.WizardProperty.KIN_TYPE, 1);
                Assert.Equal(Machine.WizardMachType.w4AH_A, w.wParams.MachType);

                // The layout index of the 5-axis list would be out of the lathe's range.
                Choose(w, MachWizard.WizardProperty.AXIS_TYPE, 2);
                Choose(w, MachWizard.WizardProperty.AXIS_CONFIG, 3);
                Choose(w, MachWizard.WizardProperty.AXIS_TYPE, 3);
                // Choosing the lathe resets the ISO type to GCODE_LIGHT and turns off kinematics
                // inclusion, even though BMACROS and kinematics were chosen earlier.
                Assert.Equal(Machine.WizardMachType.wLth_ZX, w.wParams.MachType);
                Assert.Equal(Machine.WizardIsoType.GCODE_LIGHT, w.wParams.IsoType);
                Assert.False(w.wParams.IncludeKin);
                // A machine built from the lathe params works in the XZ plane.
                Assert.Equal(FAO.WorkingPlane.XZ, new Machine(w.wParams).MachParams.WorkPlane);
            }
        }
    }
}
