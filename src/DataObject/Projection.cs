/*
 * Describes a map projection as a system, zone and datum plus the matching EPSG code, and keeps
 * the two descriptions in step through a native mapping library. Setting the system, zone or datum
 * asks the library for the EPSG code of that combination. Setting the EPSG code asks the library
 * for the combination, so each side rewrites the other. SetEPSGCode raises PropertyChanged for
 * EPSGCode so that bound views refresh.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SystemFrameworks.Enums;
using SystemFrameworks.Editor;
using System.Runtime.InteropServices;

namespace SystemFrameworks.DataObject
{
    //---------------------------Projection---------------------------------------
    [TypeConverter(typeof(ProjectionConverter)), Browsable(true)]
    public class Projection : GlobalizedObject, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The field target puts NonSerialized on the event's backing field, which keeps
        /// subscribers out of serialization.
        /// </summary>
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;        
        private ProjectionSystemEnum _projectionSystem = ProjectionSystemEnum.UTM;
        private int _zone = 0;
        private DatumEnum _datum = DatumEnum.WGS_84;
        /// <summary>
        /// Carries an "EPSG:" prefix once set through EPSGCode, and is empty after a failed lookup.
        /// The constructors store whatever text they are given.
        /// </summary>
        private string _EPSGCode;
        public Projection()
        {
        }
        public Projection(ProjectionSystemEnum projectionSystem, int zone, DatumEnum datum, string epsgCode)
        {
            this._projectionSystem = projectionSystem;
            this._zone = zone;
            this._datum = datum;
            this._EPSGCode = epsgCode;
        }

        /// <summary>
        /// Copies the four values without recomputing the code; the copy starts with no
        /// PropertyChanged subscribers.
        /// </summary>
        public Projection Clone()
        {
            return new Projection(_projectionSystem, _zone, _datum, _EPSGCode);
        }
        [Description("ProjectionSystemDesc")]
        public ProjectionSystemEnum ProjectionSystem
        {
            get { return _projectionSystem; }
            // Each of the three setters stores its value unchecked, then recomputes the EPSG code
            // from all three values.
            set
            {
                    _projectionSystem = value;
                    SetEPSGCode();
            }
        }

        [Description("ZoneDesc"), RefreshPropertiesAttribute(RefreshProperties.All)]
        public int Zone
        {
            get { return _zone; }
            set
            {
                    _zone = value;
                    SetEPSGCode();
            }
        }

        [Description("DatumDesc")]
        public DatumEnum Datum
        {
            get { return _datum; }
            set
            {
                    _datum = value;
                    SetEPSGCode();
            }
        }

        /// <summary>
        /// Clears the code, builds a metre-based projection with the zone as its single attribute,
        /// opens a layer with it and scans the layer metadata for an EPSG_CODE entry. A found code
        /// goes through the EPSGCode setter, which adds the prefix and reloads system, datum and
        /// zone from it. Any exception leaves the code empty. PropertyChanged for EPSGCode is
        /// raised either way.
        /// </summary>
        private void SetEPSGCode()
        {
            this._EPSGCode = string.Empty;
            try
            {
                EvbeRen.GM.API.GM_Projection_t projStruct = new EvbeRen.GM.API.GM_Projection_t();
                projStruct.mUnit = EvbeRen.GM.API.UNIT.METERS;
                projStruct.mProjSys = new EvbeRen.Breeze.Gui.Common.Models.Projections().Get(_projectionSystem.ToEnumString()).Projection;
                projStruct.mDatum = (EvbeRen.GM.API.DATUM)short.Parse(_datum.ToEnumString());
                projStruct.mNumAttrs = 1;
                projStruct.mAttr1 = new EvbeRen.GM.API.GM_ProjAttrValue_t() { mAttr = EvbeRen.GM.API.PROJATTR.ZONE, mValue = this._zone };
            
                IntPtr layer = EvbeRen.GM.API.GlobalMapperDLL.GM_CreateCustomVectorLayer("test", ref projStruct);
                IntPtr ptrLayerInfo = EvbeRen.GM.API.GlobalMapperDLL.GM_GetLayerInfo(layer);
                EvbeRen.GM.API.GM_LayerInfo_t layerInfo = (EvbeRen.GM.API.GM_LayerInfo_t)Marshal.PtrToStructure(ptrLayerInfo, typeof(EvbeRen.GM.API.GM_LayerInfo_t));
                int size = Marshal.SizeOf(typeof(EvbeRen.GM.API.GM_AttrValue_t));
                // i is a byte offset: with 3 entries of 16 bytes, entries are read at offsets 0,
                // 16 and 32.
                for (int i = 0; i < size * (int)layerInfo.mMetadataListSize; i += size)
                {
                    EvbeRen.GM.API.GM_AttrValue_t attrValue = (EvbeRen.GM.API.GM_AttrValue_t)Marshal.PtrToStructure(layerInfo.mMetadataList + i, typeof(EvbeRen.GM.API.GM_AttrValue_t));
                    if (attrValue.mName == "EPSG_CODE")
                    {
                        this.EPSGCode = attrValue.mVal; 
                    }
                    
                }
                EvbeRen.GM.API.GlobalMapperDLL.GM_CloseLayer(layer);
            }
            catch( Exception )
            {
                //do nothing
            }
                OnPropertyChanged("EPSGCode");
            
        }

        [Description("EPSGCodeDesc"), RefreshPropertiesAttribute(RefreshProperties.All)]
        public string EPSGCode
        {
            get { return _EPSGCode; }
            set
            {
                // A value whose text after the prefix is not a number ends in the catch, which
                // empties the code.
                try
                {
                    // Setting the current value does nothing. Otherwise "32633" is stored as
                    // "EPSG:32633", and 32633 is parsed out and used to load the system, datum and
                    // zone. The datum is NONE whenever the system is NONE. The zone is taken only
                    // when the first attribute is ZONE, and is 0 otherwise.
                    if (_EPSGCode != value)
                    {
                        if (!value.StartsWith("EPSG:"))
                            value = "EPSG:" + value;
                        _EPSGCode = value;
                        uint epsgCode = uint.Parse(value.Replace("EPSG:", ""));
                        EvbeRen.GM.API.GM_Projection_t projStruct = new EvbeRen.GM.API.GM_Projection_t();
                        EvbeRen.GM.API.GlobalMapperDLL.GM_LoadProjectionFromEPSGCode(epsgCode, ref projStruct);
                        _projectionSystem = new EvbeRen.Breeze.Gui.Common.Models.Projections().Get(projStruct.mProjSys).Name.ToEnum<ProjectionSystemEnum>();
                        _datum = _projectionSystem==ProjectionSystemEnum.NONE? DatumEnum.NONE:((int)projStruct.mDatum).ToString().ToEnum<DatumEnum>();
                        _zone = projStruct.mAttr1.mAttr.ToString()=="ZONE" ? (int)projStruct.mAttr1.mValue : 0;
                    }
                }
                catch (System.Exception)
                {
                    _EPSGCode = string.Empty; // Remove wrong epsg code
                }

            }
        }

        /// <summary>
        /// Compares system, zone and datum only, so two projections that differ only in their EPSG
        /// code text are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
        if (obj is Projection)
        {
            Projection otherProj = (Projection)obj;
            return _projectionSystem == otherProj._projectionSystem &&
            _zone == otherProj._zone &&   _datum == otherProj._datum;
        }
        return base.Equals (obj);
        }

        /// <summary>
        /// Gives, for example, "UTM WGS_84 33".
        /// </summary>
        public override string ToString()
        {
            return _projectionSystem + " " + _datum + " " + _zone;
        }

        /// <summary>
        /// Copies the handler to a local first, so a subscriber leaving between the null check and
        /// the call cannot cause a null call.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

    }
}
