/*
 * Wind field settings used without meso input. It re-declares Velocity, HeightBoundaryLayer and
 * UseInputPreviousRun as browsable under BoundaryCat, and each forwards straight to the base
 * property.
 */
using System.ComponentModel;
using System.Windows.Forms.Design;

using SystemFrameworks.DataSet;
using SystemFrameworks.Editor;
using SystemFrameworks.Enums;
using SystemFrameworks.Utils;

namespace SystemFrameworks.DataObject
{
    class WindFieldBoundaryLayerProperties : WindFieldProperties
    {
         public WindFieldBoundaryLayerProperties(ProjectParameters projectParameters,
                                                 ProjectProperties projectProperties)
			: base(projectParameters, projectProperties)
		{
			// Cleared after the base constructor has run, so this object starts without meso input
			// whatever the base set.
			this.useMesoInput = false;
		}

        /// <summary>
        /// Builds from existing settings through the base constructor taking a WindFieldProperties
        /// and false; this path leaves useMesoInput to the base.
        /// </summary>
        public WindFieldBoundaryLayerProperties(WindFieldProperties windFieldProperties)
			: base(windFieldProperties, false)
		{}

		#region Public Properties

		/// <summary>
		/// Overridden only to change the grid attributes; reading and writing go to the base.
		/// </summary>
		[StatefulProperty]
		[Description("VelocityDesc")]
		[Category("BoundaryCat")]
	    [Browsable(true)]  
		public override float Velocity
		{
			get
			{
				return base.Velocity;
			}
			set
			{
				base.Velocity = value;
			}
		}

		[StatefulProperty]
		[Description("WindFieldBoundaryLayerProperties.HeightDesc")]
		[Category("BoundaryCat")]
		[Browsable(true)]  
		public override float HeightBoundaryLayer
		{
			get
			{
				return base.HeightBoundaryLayer;
			}
			set
			{
				base.HeightBoundaryLayer = value;
			}
		}
       
        [StatefulProperty]
        [Description("UseInputPreviousRunDesc")]
		[Category("BoundaryCat")]
        [Browsable(true)]
        public override bool UseInputPreviousRun
        {
            get
            {
                return base.UseInputPreviousRun;
            }
            set
            {
                base.UseInputPreviousRun = value;
            }
        }

		#endregion


    }
}
