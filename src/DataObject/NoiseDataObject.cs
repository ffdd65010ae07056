/*
 * Holds noise data keyed by speed in two sorted tables. Broadband bins carry one power level each,
 * and octave bins carry one power level per frequency band. The Add methods create bins at zero
 * power and refuse duplicate speeds. The Set methods then fill in values, but only for speeds that
 * already exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SystemFrameworks.DataObject
{
    public class NoiseDataObject
    {
        private double refHeightBB = 10;
        private bool containsBroadbandData = false;
        private SortedList<double, BinData> bbBins = new SortedList<double, BinData>();
        private SortedList<double, OctBinData> octBins = new SortedList<double, OctBinData>();

        public NoiseDataObject()
        {
        }

        public double ReferenceHeightBroad
        {
            get { return refHeightBB; }
            // Negative heights are ignored and the previous value is kept; the default is 10.
            set { if (value >= 0) refHeightBB = value; }
        }

        public bool ContainsBroadbandData
        {
            get { return containsBroadbandData; }
            set { containsBroadbandData = value; }
        }


        public IList<BinData> BbBins
        {
            // The values come back in ascending speed order because the sorted list orders by key.
            get { return bbBins.Values; }
        }

        public IList<OctBinData> OctBins
        {
            get { return octBins.Values; }
        }


        /// <summary>
        /// Returns false and leaves the existing bin untouched when the speed is already present.
        /// </summary>
        public bool AddBbBin(double speed)
        {
            if (bbBins.Keys.Contains(speed))
                return false;
            else
            {
                bbBins.Add(speed, new BinData(speed, 0));
                return true;
            }
        }

        public void RemoveBbBin(double speed)
        {
            if (bbBins.Keys.Contains(speed))
                bbBins.Remove(speed);
        }

        public bool AddOctBin(double speed)
        {
            if (octBins.Keys.Contains(speed))
                return false;
            else
            {
                octBins.Add(speed, new OctBinData(speed, 0));
                return true;
            }
        }

        public void RemoveOctBin(double speed)
        {
            if (octBins.Keys.Contains(speed))
                octBins.Remove(speed);
        }

        public void SetBbValue(double speed, double power)
        {
            // A speed with no bin is ignored silently, so call AddBbBin first.
            if (bbBins.Keys.Contains(speed))
                bbBins[speed].PowerLevel = power;
        }

        /// <summary>
        /// The key has the form "speed|frequency". For example, "12.5|500" sets the 500 band of the
        /// bin at speed 12.5. A parse failure throws. A frequency outside the preset bands is added
        /// as a new entry, because the dictionary indexer inserts missing keys.
        /// </summary>
        public void SetOctValue(string key, double power)
        {
            string[] split = key.Split('|');
            double speed = double.Parse(split[0]);
            int freq = int.Parse(split[1]);

            if (octBins.Keys.Contains(speed))
            {
                octBins[speed].PowerLevels[freq] = power;
            }

        }


    }

    public class BinData
    {
        public double PowerLevel = 0;

        public double Speed = 0;

        public BinData(double Speed, double PowerLevel)
        {
            this.PowerLevel = PowerLevel;
            this.Speed = Speed;
        }

    }

    public class OctBinData
    {
        public SortedDictionary<int, double> PowerLevels = new SortedDictionary<int, double>();

        public double Speed = 0;

        /// <summary>
        /// Every new bin starts with the same level in all eight octave bands, from 63 to 8000.
        /// </summary>
        public OctBinData(double Speed, double PowerLevel)
        {
            PowerLevels.Add(63, PowerLevel);
            PowerLevels.Add(125, PowerLevel);
            PowerLevels.Add(250, PowerLevel);
            PowerLevels.Add(500, PowerLevel);
            PowerLevels.Add(1000, PowerLevel);
            PowerLevels.Add(2000, PowerLevel);
            PowerLevels.Add(4000, PowerLevel);
            PowerLevels.Add(8000, PowerLevel);

            this.Speed = Speed;
        }
    }

}
