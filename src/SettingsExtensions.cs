/*
 * Stores and restores window layout in the application's Settings. Each key is built from the form
 * name, or from the form name joined directly to the control name, plus a suffix. For example,
 * form "MainForm" with splitter "split1" gives "MainFormsplit1_SplitterDistance". Every key must
 * exist as a setting of the matching type, because the Settings indexer throws
 * SettingsPropertyNotFoundException for unknown names. None of these methods calls Save, so
 * written values stay in memory until the settings object is saved.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace GarraTix
{
    public static class SettingsExtensions
    {
        public static void SaveFormPosition(this Form f)
        {
            string settingsKeyLocation = f.Name + "_Location";
            string settingsKeySize = f.Name + "_Size";

            // Any exception is caught and logged, so a missing key or a wrong setting type leaves
            // the form unsaved without failing.
            try
            {
                GarraTix.Properties.Settings.Default[settingsKeyLocation] = f.Location; 
                GarraTix.Properties.Settings.Default[settingsKeySize] = f.Size; 
            }
            catch (Exception ex)
            {
                Console.WriteLine("There was an error while savinf setting: " + ex.Message);
            }
        }

        public static void SetFormPosition(this Form f)
        {
            string settingsKeyLocation = f.Name + "_Location";
            string settingsKeySize = f.Name + "_Size";

            // There is no catch here, so a missing key throws, and the setting must hold a Point.
            // The location is applied only if both coordinates are above 0, so a saved (0,120) or
            // a negative position keeps the current location.
            Point fLocation = (Point)GarraTix.Properties.Settings.Default[settingsKeyLocation];
            if (fLocation.X > 0 && fLocation.Y > 0)
                f.Location = fLocation;

            // The stored size is applied only when both sides are positive, which skips an unset
            // default of 0,0.
            Size fSize = (Size)GarraTix.Properties.Settings.Default[settingsKeySize];
            if (fSize.Width > 0 && fSize.Height > 0)
                f.Size = fSize;
        }

        public static void SaveSplitContainerDistance(SplitContainer sc)
        {
            // The control must sit on a form, because the result of FindForm is used directly.
            string settingsKeyName = sc.FindForm().Name + sc.Name + "_SplitterDistance";

            try
            {
                GarraTix.Properties.Settings.Default[settingsKeyName] = sc.SplitterDistance;
            }
            catch (SettingsPropertyNotFoundException ex)
            {
                Console.WriteLine("The key " + settingsKeyName + " does not exist in settings (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Sets the former saved splitter position
        /// </summary>
        /// <param name="sc"></param>
        public static void SetSplitContainerDistance(SplitContainer sc)
        {
            string settingsKeyName = sc.FindForm().Name + sc.Name + "_SplitterDistance";
            int distance = 0;

            try
            {
                // The setting must hold an int. A missing key leaves distance at 0, and 0 means
                // the splitter is left as it is.
                distance = (int)GarraTix.Properties.Settings.Default[settingsKeyName];
            }
            catch(SettingsPropertyNotFoundException ex)
            {
                Console.WriteLine("The key " + settingsKeyName + " does not exist in settings (" + ex.Message + ")");
            }

            if (distance != 0)
                sc.SplitterDistance = distance;
        }

        public static void SaveListViewColumnWidths(this ListView lv)
        {
            string settingsKeyName = lv.FindForm().Name + lv.Name + "_ColumnWidths";

            List<int> widths = new List<int>();

            foreach (ColumnHeader col in lv.Columns)
            {
                widths.Add(col.Width);
            }
            try
            {
                // Stored as one string that SetListViewColumnWidths later splits on commas, such
                // as "120,80,200" for three columns.
                GarraTix.Properties.Settings.Default[settingsKeyName] = StringExtensions.Join(",", widths);
            }
            catch(SettingsPropertyNotFoundException ex)
            {
                Console.WriteLine("The key " + settingsKeyName + " does not exist in settings (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Widths are applied only when the stored count equals the current column count. A stored
        /// "120,80" for three columns changes nothing.
        /// </summary>
        public static void SetListViewColumnWidths(ref ListView lv)
        {
            string settingsKeyName = lv.FindForm().Name + lv.Name + "_ColumnWidths";
            string widthsString = "";
            try
            {
                // A missing key leaves the empty string, which skips the restore below.
                widthsString = (string)GarraTix.Properties.Settings.Default[settingsKeyName];
            }
            catch (SettingsPropertyNotFoundException ex)
            {
                Console.WriteLine("The key " + settingsKeyName + " does not exist in settings (" + ex.Message + ")");
            }

            if (widthsString.Length > 0)
            {
                string[] widths = widthsString.Split(',');

                int i = 0;
                int width = 0;
                if(widths.Length == lv.Columns.Count)
                {
                    foreach (ColumnHeader col in lv.Columns)
                    {
                        // i advances even when parsing fails, so a bad entry keeps its column's
                        // width without shifting the later ones.
                        if (Int32.TryParse(widths[i++], out width))
                        {
                            col.Width = width;
                        }
                    }
                }
            }
        }

        public static void SaveComboxBoxSelectedItem(ComboBox cb)
        {
            string settingsKeyName = cb.FindForm().Name + cb.Name + "_SelectedIndex";

            try
            {
                // SelectedIndex is -1 when nothing is selected, and that value is stored as well.
                GarraTix.Properties.Settings.Default[settingsKeyName] = cb.SelectedIndex;
            }
            catch(SettingsPropertyNotFoundException ex)
            {
                Console.WriteLine("The key " + settingsKeyName + " does not exist in settings (" + ex.Message + ")");
            }
        }

        public static void SetComboBoxSelectedItem(ComboBox cb)
        {
            string settingsKeyName = cb.FindForm().Name + cb.Name + "_SelectedIndex";
            int selectedIndex = 0;

            try
            {
                selectedIndex = (int)GarraTix.Properties.Settings.Default[settingsKeyName];
            }
            catch (SettingsPropertyNotFoundException ex)
            {
                Console.WriteLine("The key " + settingsKeyName + " does not exist in settings (" + ex.Message + ")");
            }
            // Runs even when the key is missing, and then selects index 0, which needs at least
            // one item. A stored -1 clears the selection, and an index outside the current items
            // throws ArgumentOutOfRangeException.
            cb.SelectedIndex = selectedIndex;
        }
    }
}
