/*
 * Heights holds one integer height level for a property grid, starting at 100, and its setter
 * refuses values outside 1 to 9999 with a message box while keeping the old value.
 * HeightCollectionEditor edits collections of them and, once its form is shown, restyles every
 * nested PropertyGrid with help visible, no toolbar, window colours and no sorting; its item-type
 * and destroy overrides just defer to the base.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using EvbeRen.Complete.Common;

namespace SystemFrameworks.DataObject
{
    public class Heights : ModuleProperties
    {
        #region Declarations

        int _height;

        #endregion

        #region Constructors
        
        /// <summary>
        /// Starts at the grid default of 100, a value the Height setter accepts.
        /// </summary>
        public Heights()
        {
            _height = 100;
        }
        /// <summary>
        /// Stores the value unchecked, so this path can hold values the setter would refuse.
        /// </summary>
        public Heights(int value)
        {
            _height = value;
        }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            // The text is Level followed by the height, e.g. Level 100.
            return "Level " + Height;
        }
        public string Value()
        {
            // Just the number, without the Level prefix.
            return _height.ToString();
        }

        #endregion

        #region Properties

        [StatefulProperty]
        [Description("HeightDescription")]
        [DefaultValue(100)]
        public int Height
        {
            get { return _height; }
            set
            {
                // An unchanged value returns before the range check.
                if (value == _height)
                    return;

                // Both ends are exclusive: 1 and 9999 are stored, while 0 and 10000 are refused.
                if(value <= 0 || value >= 10000)
                {
                    MessageBox.Show("The value must be between 0 and 10000.","Invalid input");
                    return;
                }
                _height = value;
            }
        }
        #endregion
    }

    public class HeightCollectionEditor : CollectionEditor
    {
        public HeightCollectionEditor(Type type) 
            : base(type)
        {
        }

        protected override CollectionForm CreateCollectionForm()
        {
            var form = base.CreateCollectionForm();
            // The lambda captures the form and styles it once the Shown event fires.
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

            // Recursion reaches grids nested at any depth.
            foreach (Control subControl in control.Controls)
                ShowDescription(subControl);
        }

        protected override Type[] CreateNewItemTypes()
        {
            return base.CreateNewItemTypes();
        }

        protected override void DestroyInstance(object instance)
        {
            base.DestroyInstance(instance);
        }

    }
    
}
