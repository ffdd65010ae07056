/*
 * A collection editor that, before storing edited items, shows or hides each item's ForestCellsZ
 * property according to the static Forest.IsAutomaticGridding flag, and restyles its form when the
 * form is first shown. The styling walks the whole control tree and gives every PropertyGrid it
 * finds a visible help pane, no toolbar, window-coloured backgrounds, dark grey text and unsorted
 * properties, so items keep the order their own descriptors supply.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace SystemFrameworks.DataObject
{
    public class DescriptiveCollectionEditor : CollectionEditor
    {
        public DescriptiveCollectionEditor(Type type)
            : base(type)
        {
        }

        protected override object SetItems(object editValue, object[] value)
        {
            // Each item must be a ModuleProperties or the cast throws; ForestCellsZ is hidden
            // while automatic gridding is on.
            foreach(var item in value)
            {
                ((ModuleProperties)item).SetPropertyVisibility("ForestCellsZ", !Forest.IsAutomaticGridding);
            }
            return base.SetItems(editValue, value);
        }

        protected override CollectionForm CreateCollectionForm()
        {
            var form = base.CreateCollectionForm();
            form.Shown += (e, f) => { ShowDescription(form); };
            return form;
        }

        private static void ShowDescription(Control control)
        {
            var pg = control as PropertyGrid;
            if (pg != null)
            {
                pg.HelpVisible = true;
                pg.ToolbarVisible = false;
                pg.BackColor = SystemColors.Window;
                pg.CommandsBackColor = SystemColors.Window;
                pg.CommandsForeColor = Color.FromArgb(51, 51, 51);
                pg.HelpBackColor = SystemColors.Window;
                pg.HelpForeColor = Color.FromArgb(51, 51, 51);
                pg.LineColor = Color.WhiteSmoke;
                pg.PropertySort = PropertySort.NoSort;
                pg.TabIndex = 2;
                pg.ViewForeColor = Color.FromArgb(51, 51, 51);
            }

            // Recursion reaches grids nested in panels at any depth.
            foreach (Control subControl in control.Controls)
                ShowDescription(subControl);
        }
    }
}
