/*
 * Holds one forest's settings for editing in a property grid: roughness, height, porosity,
 * constants C1 and C2, a turbulence-source flag and a vertical cell count, each with a field
 * default. Objects are made empty, from a ForestListRow, or from the forest columns of a DTMRow,
 * where a null column keeps its default. Every setter ignores an unchanged value, and for a value
 * out of range it shows a message box and keeps the old one. The height and cell-count limits come
 * from the static DtmHeight and DtmCellsZ shared by all instances, and the visibility of
 * ForestCellsZ follows automatic gridding.
 */
using System.ComponentModel;
using System.Windows.Forms;
using static SystemFrameworks.DataSet.ProjectParameters;

namespace SystemFrameworks.DataObject
{
    /// <summary>
    ///     A set of forest related properties for a objects collection
    /// </summary>
    public class Forest : ModuleProperties
    {
        //*****************************************************************************
        // FILE			: Forest.cs
        // DESCRIPTION 	: Class defining the TopologyDesign - Forest settings
        //*****************************************************************************

        #region Fields

        private const string FORREST = "ForestCat";
        private float _forestRoughness = .5f;
        private float _forestHeight = 20;
        private float _forestPorosity = .3f;
        private bool _ForestTurbulenceSources = true;
        /// <summary>
        /// No initializer, so C1 starts at 0, matching its DefaultValue.
        /// </summary>
        private float _forestC1;
        private float _forestC2 = .1f;
        private int _forestCellsZ = 3;
        // Used to determine if the cell z field should be visible or not
        public static bool IsAutomaticGridding = false;
        // Keep track of the vertical extent of the model
        [Browsable(false)]
        public static int DtmHeight { get; set; }
        // Keep track of the number of vertical cells
        [Browsable(false)]
        public static float DtmCellsZ { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Keeps every field default and leaves ForestCellsZ visible.
        /// </summary>
        public Forest()
        {
        }

        /// <summary>
        /// Copies the row's values straight into the fields, so the property setters' range checks
        /// don't apply here.
        /// </summary>
        public Forest(ForestListRow forest)
        {
            _forestRoughness = forest.ForestRoughness;
            _forestHeight = forest.ForestHeight;
            _forestPorosity = forest.ForestPorosity;
            _forestCellsZ = forest.ForestCellsZ;

            // A null turbulence column keeps the default true.
            if (!forest.IsForestTurbulenceSourcesNull())
                _ForestTurbulenceSources = forest.ForestTurbulenceSources;

            _forestC1 = forest.ForestC1;
            _forestC2 = forest.ForestC2;
            // The static flag is read once here; later changes to it reach this object only
            // through a new call, such as the collection editor's SetItems.
            SetPropertyVisibility("ForestCellsZ", !IsAutomaticGridding);
        }

        /// <summary>
        /// These old forest properties exists in DTM table, to support loading from previous version because properties were moved from DTM to Forest in TemplateInput upgrade
        /// </summary>
        /// <param name="forest"></param>
        public Forest(DTMRow forest)
        {
            // A null row leaves all defaults; each null column below also keeps its default.
            if (forest == null)
                return;

            if (!forest.IsForestRoughnessNull())
                _forestRoughness = forest.ForestRoughness;

            if (!forest.IsForestHeightNull())
                _forestHeight = forest.ForestHeight;

            if (!forest.IsForestPorosityNull())
                _forestPorosity = forest.ForestPorosity;

            if (!forest.IsForestCellsZNull())
                _forestCellsZ = forest.ForestCellsZ;

            if (!forest.IsForestTurbulenceSourcesNull())
                _ForestTurbulenceSources = forest.ForestTurbulenceSources;

            if (!forest.IsForestC1Null())
                _forestC1 = forest.ForestC1;

            if (!forest.IsForestC2Null())
                _forestC2 = forest.ForestC2;

            // Only a stored true hides ForestCellsZ; unlike the other constructor, the static
            // IsAutomaticGridding flag is not consulted.
            if (!forest.IsAutomaticGriddingNull())
                if (forest.AutomaticGridding == true)
                {
                    SetPropertyVisibility("ForestCellsZ", false);
                }
        }

        #endregion

        #region Public functions

        public override string ToString()
        {
            // Localized caption, a space, then the roughness in the current culture's number
            // format.
            return ((string) Resource.Get()["ForestPropertyCollectionDesc"]) + " " + ForestRoughness;
        }

        #endregion

        #region Properties

        [StatefulProperty]
        [Category(FORREST)]
        [Description("ForestRoughnessDesc")]
        [DefaultValue(.5f)]
        public float ForestRoughness
        {
            get { return _forestRoughness; }
            set
            {
                // Setting the current value returns early, so no message appears; the other
                // setters below do the same.
                if (value == _forestRoughness)
                    return;

                // Both bounds are exclusive: 0 and 10 are refused, while 0.01 and 9.99 are stored.
                if (value <= 0 || value >= 10)
                {
                    // A refused value is dropped without an exception, so the field and the grid
                    // keep the old value.
                    MessageBox.Show("The roughness value must be between 0 and 10.", "Invalid input");
                    return;
                }
                _forestRoughness = value;
            }
        }

        [StatefulProperty]
        [Category(FORREST)]
        [Description("ForestHeightDesc")]
        [DefaultValue(20.0f)]
        public float ForestHeight
        {
            get { return _forestHeight; }
            set
            {
                if (value == _forestHeight)
                    return;

                // DtmHeight is shared by every Forest; while it is 0 or less, only negatives are
                // refused. With DtmHeight 50, both 0 and 50 are stored and 51 is refused.
                if (value < 0 || (value > DtmHeight && DtmHeight>0))
                {
                    MessageBox.Show("The forest height must be between 0 and the height of the model.","Invalid input");
                    return;
                }
                _forestHeight = value;
            }
        }

        [StatefulProperty]
        [Category(FORREST)]
        [Description("ForestPorosityDesc")]
        [DefaultValue(.3f)]
        public float ForestPorosity
        {
            get { return _forestPorosity; }
            set
            {
                if (value == _forestPorosity)
                    return;

                // Inclusive range, so 0 and 1 are both stored.
                if (value < 0 || value > 1)
                {
                    MessageBox.Show("The forest porosity must be within range [0,1].","Invalid input");
                    return;
                }
                _forestPorosity = value;
            }
        }

        [StatefulProperty]
        [Category(FORREST)]
        [Description("ForestC1Desc")]
        [DefaultValue(0f)]
        public float ForestC1
        {
            get { return _forestC1; }
            set
            {
                if (value == _forestC1)
                    return;

                // Zero is allowed and only negatives are refused, the same rule as ForestC2.
                if (value < 0)
                {
                    MessageBox.Show("Value must be non-negative!", "Invalid input");
                    return;
                }
                _forestC1 = value;
            }
        }

        [StatefulProperty]
        [Category(FORREST)]
        [Description("ForestC2Desc")]
        [DefaultValue(.1f)]
        public float ForestC2
        {
            get { return _forestC2; }
            set
            {
                if (value == _forestC2)
                    return;

                if (value < 0)
                {
                    MessageBox.Show("Resistive force constant must be non-negative!", "Invalid input");
                    return;
                }
                _forestC2 = value;
            }
        }

        [StatefulProperty]
        [Category(FORREST)]
        [Description("ForestTurbulenceSourcesDesc")]
        [DefaultValue(true)]
        public bool ForestTurbulenceSources
        {
            get { return _ForestTurbulenceSources; }
            set
            {
                // No range to check; any bool is stored.
                if (value == _ForestTurbulenceSources)
                    return;

                _ForestTurbulenceSources = value;
            }
        }

        [StatefulProperty]
        [Category(FORREST)]
        [Description("ForestCellsZDesc")]
        [DefaultValue(3)]
        public int ForestCellsZ
        {
            get { return _forestCellsZ; }
            set
            {
                if(value == _forestCellsZ)
                    return;

                // Compared with the shared float DtmCellsZ, with the upper bound exclusive: with
                // DtmCellsZ 10, 1 through 9 are stored and 10 is refused. While DtmCellsZ is still
                // 0, every value is refused.
                if (value <= 0 || value >= DtmCellsZ)
                {
                    MessageBox.Show("The number of cells in the vertical direction to use for modelling the forest must be between 1 and the total number of vertical cells in the model.", "Invalid input");
                    return;
                }
                _forestCellsZ = value;
            }
        }
        #endregion
    }
}
