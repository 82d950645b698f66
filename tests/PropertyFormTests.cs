using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BeldeNiaLib;
using Xunit;
using static BeldeNiaLib.FAO;
using StrKey = BeldeNia.Language.LanguageOptions.StrKey;

namespace BeldeNia.Tests
{
    public class PropertyFormTests
    {
        /// <summary>
        /// Gives the English label for a key.
        /// </summary>
        private static string K(StrKey k) => Gui.English.StrKeys[k];

        private static PropertyDescriptor Row(PropertyForm f, string category, string name)
        {
            return TypeDescriptor.GetProperties(f.Grid.SelectedObject).Cast<PropertyDescriptor>()
                .Single(p => p.Category.Trim('\t', '\u200B', ' ') == category && p.DisplayName.TrimStart('\t', '\u200B') == name);
        }

        /// <summary>Types a text into a row, as the grid does: through the row's converter.</summary>
        private static void Edit(PropertyForm f, string category, string name, string text)
        {
            PropertyDescriptor p = Row(f, category, name);
            // Typed text is parsed by the row's own converter, as the grid does.
            p.SetValue(f.Grid.SelectedObject, p.Converter.ConvertFromInvariantString(text));
        }

        [Fact]
        public void MachineParamsRowsAreSavedAndLockedWhenReadOnly()
        {
            Machine m = MachineTests.Wizard(Machine.WizardMachType.w5AHH_AB);
            using (var f = new PropertyForm(Gui.English))
            {
                f.PopulateGrid(m.Name, m.MachParams, false);
                Edit(f, K(StrKey.MACH_MAIN), "Machine name", "MILL 5");
                Edit(f, K(StrKey.MACH_MAIN), K(StrKey.MACH_TOL), "-0.5");
                Edit(f, K(StrKey.MACH_MAIN), K(StrKey.MACH_PLANE), "XZ");
                Edit(f, K(StrKey.MACH_ROT_B), "Z", "0.5");
                Edit(f, K(StrKey.MACH_HOME), "B", "45");
                // Writes the edited rows back into the name and params passed by ref.
                f.SaveProperties(ref m.Name, ref m.MachParams);
                Assert.Equal("MILL 5", m.Name);
                // A tolerance of "-0.5" is saved as 0.
                Assert.Equal(0, m.MachParams.Tol);
                Assert.Equal(WorkingPlane.XZ, m.MachParams.WorkPlane);
                // The B rotation category maps to Rot[1].
                Assert.Equal(0.5, m.MachParams.Rot[1].Z);
                // Home A, B and C are stored in X, Y and Z, so B = 45 lands in Y.
                Assert.Equal(45, m.MachParams.HomePosABC.Y);

                // Labels repeat across categories (X of each point); the grid keeps each row in its own.
                GridItem root = f.Grid.SelectedGridItem;
                while (root.Parent != null) root = root.Parent;
                GridItem home = root.GridItems.Cast<GridItem>().Single(g => g.Label.Trim('\t', '\u200B', ' ') == K(StrKey.MACH_HOME));
                // Sorted, because only the set of labels is asserted, not their display order.
                Assert.Equal(new[] { "A", "B", "C", "X", "Y", "Z" }, home.GridItems.Cast<GridItem>().Select(g => g.Label).OrderBy(l => l));

                // Populating read-only locks the rows.
                f.PopulateGrid(m.Name, m.MachParams, true);
                Assert.True(Row(f, K(StrKey.MACH_MAIN), K(StrKey.MACH_TOL)).IsReadOnly);
            }
        }

        [Fact]
        public void VarsOffsetsKinematicsToolAndPartRowsAreSaved()
        {
            Machine m = MachineTests.Wizard(Machine.WizardMachType.w4A_A, kin: true);
            using (var f = new PropertyForm(Gui.English))
            {
                var vars = new List<Var> { new Var("A", "1"), new Var("B", "2") { Hide = true }, new Var("C", "3") };
                f.PopulateGrid(vars);
                // Hidden var B gets no row, while C keeps its list index in "C [2]".
                Assert.DoesNotContain(TypeDescriptor.GetProperties(f.Grid.SelectedObject).Cast<PropertyDescriptor>(), p => p.Category == "B [1]");
                Edit(f, "C [2]", K(StrKey.MACH_VAR_DEF), "ON");
                f.SaveProperties(ref vars);
                Assert.Equal("ON", vars[2].Value);

                f.PopulateGrid(m.MachParams.OffSetTables, m.MachParams.XYZReference, m.MachParams.ABCReference, false);
                // The category "G55 [1]" is offset table 1.
                Edit(f, "G55 [1]", "X", "12.5");
                Edit(f, "G55 [1]", K(StrKey.MACH_POST_ENABLED), "True");
                // The C row of the XYZ origin category is saved into ABCReference.Z.
                Edit(f, K(StrKey.MACH_ORI_XYZ), "C", "3");
                f.SaveProperties(ref m.MachParams.OffSetTables, ref m.MachParams.XYZReference, ref m.MachParams.ABCReference);
                Assert.Equal(12.5, m.MachParams.OffSetTables[1].XYZOffset.X);
                Assert.True(m.MachParams.OffSetTables[1].Active);
                Assert.Equal(3, m.MachParams.ABCReference.Z);

                f.PopulateGrid(m.Kin);
                var e = m.Kin.Elements[0];
                // An element's category is "[index] file name". RX is typed in degrees and stored
                // in radians, so 90 becomes π/2, compared to 9 decimals.
                Edit(f, "[0] " + System.IO.Path.GetFileName(e.GeoFile), "RX", "90");
                Edit(f, K(StrKey.MACH_KIN_MAIN), K(StrKey.MACH_KIN_TABLE_Y), "True");
                f.SaveProperties(ref m.Kin);
                Assert.Equal(Math.PI / 2, e.RX, 9);
                Assert.True(m.Kin.TableY);

                Tool tool = new BullMill("T1", 1, Color.Red);
                f.PopulateGrid(tool);
                // The tool type row cannot be edited.
                Assert.True(Row(f, K(StrKey.TOOL_MAIN_PARAMS), K(StrKey.TOOL_TYPE)).IsReadOnly);
                Edit(f, K(StrKey.TOOL_GEO_PARAMS), "R", "2");
                Edit(f, K(StrKey.TOOL_MOUNTING_PARAM), K(StrKey.TOOL_NUMBER), "5");
                f.SaveProperties(ref tool);
                Assert.Equal(2, ((BullMill)tool).R);
                Assert.Equal(5, tool.ToolNb);

                var part = new Job.JobSolid("/parts/p.stl", 0, 0, 0, 0, 0, 0);
                f.PopulateGrid(part, false);
                Edit(f, K(StrKey.PART_PANEL), "DZ", "-5");
                f.SaveProperties(ref part);
                Assert.Equal(-5, part.DZ);
            }
        }

        [Fact]
        public void OptionsGridRoundTripThroughTheOptionsDialog()
        {
            var o = new Misc.MainOptions();
            using (var f = new PropertyForm(Gui.English))
            {
                f.PopulateGrid(o);
                Edit(f, K(StrKey.MAIN_COLORS), K(StrKey.GRAPHICS_RAPID), "0, 255, 0");
                Edit(f, K(StrKey.GRAPHICS), K(StrKey.GRAPHICS_REFRESHTIME), "500");
                // Default colour rows are labelled by the label plus an index, so " 4" is
                // MoveColors[4].
                Edit(f, K(StrKey.DEFAULT_COLORS), K(StrKey.GRAPHICS_DEF) + " 4", "Gold");
                f.SaveProperties(ref o);
                Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), o.GraphicOpts.RapidColor.ToArgb());
                // A refresh time of "500" is saved as 120.
                Assert.Equal(120, o.GraphicOpts.RefreshTime);
                Assert.Equal(Color.Gold.ToArgb(), o.GraphicOpts.MoveColors[4].ToArgb());
                // The language is kept as "EN" when the options are saved.
                Assert.Equal("EN", o.Language);
            }
        }

        [Fact]
        public void EachPopulateGridDropsTheEarlierButtonHandlers()
        {
            using (var f = new PropertyForm(Gui.English))
            {
                int clicks = 0;
                f.PopulateGrid(new List<Var>());
                f.ApplyButton.Click += (s, e) => clicks++;
                f.PopulateGrid(new List<Var>());
                f.ApplyButton.Click += (s, e) => clicks++;
                // The protected OnClick is raised by reflection. A count of 1 shows the handler
                // added before the second PopulateGrid was dropped.
                typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f.ApplyButton, new object[] { EventArgs.Empty });
                Assert.Equal(1, clicks);
            }
        }
    }
}
