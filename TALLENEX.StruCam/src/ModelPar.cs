/*
 * Reads model settings from the model.par file under a model directory into properties: units,
 * data set, imperial precision, flat text and contract. The constructor only stores the directory,
 * and nothing is read until Read is called. Read builds a ParData where '*' ends a line's value
 * and '=' splits name from value, loads it, then copies each value it finds. A property whose
 * parameter is missing or empty keeps its previous value.
 */
using System;
using System.Globalization;
using System.IO;
using TALLENEX.StruCam.Utilities;

namespace TALLENEX.StruCam
{
    public class ModelPar
    {
        private const string NOTFOUND = "#NOTFOUND#";
        /// <summary>
        /// Relative path added after the directory passed to the constructor; with '/' as the
        /// separator, a directory of models/a gives models/a/par/model.par, so the directory needs
        /// no trailing separator.
        /// </summary>
        public readonly string MODELPARFILENAME;
        private string mSourceFile;
        private ParData mModelParData;
        private string mContract;
        private string mFeed;
        private bool mbMetric;
        private int mImperialPrecision;
        private string mFlatText;
        private string mDataSet;

        public ModelPar(string strModelFile)
        {
            this.MODELPARFILENAME = Path.DirectorySeparatorChar + @"par" + Path.DirectorySeparatorChar + @"model.par";
            this.mSourceFile = strModelFile;
        }

        public int ImperialPrecision
        {
            get
            {
                return this.mImperialPrecision;

            }
            set
            {
                // Only 16, 32 or 64 are accepted and any other value throws; Read passes a parsed
                // %IMPREC value straight here, so a value such as 8 in the file makes Read throw.
                switch (value)
                {
                    case 16:
                    case 32:
                    case 64:
                        this.mImperialPrecision = value;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        public string Contract
        {
            get
            {
                return this.mContract;
            }
            set
            {
                this.mContract = value;
            }
        }
        public string Feed
        {

            get
            {
                return this.mFeed;
            }
            set
            {
                this.mFeed = value;
            }
        }
        public bool Metric
        {
            get
            {
                return this.mbMetric;
            }
            set
            {
                this.mbMetric = value;
            }
        }
        public string FlatText
        {
            get
            {
                return this.mFlatText;

            }
            set
            {
                this.mFlatText = value;
            }
        }
        public string DataSet
        {
            get
            {
                return this.mDataSet;
            }
            set
            {

                this.mDataSet = value;
            }
        }


        public void Read()
        {

            this.mModelParData = new ParData(mSourceFile + MODELPARFILENAME)
            {
                LineEnd = '*',
                ParameterSeparator = '=',
                LineEndMarker = true
            };


            // Load's result is not checked; if the file cannot be opened, every lookup below
            // returns an empty string and Read leaves every property unchanged.
            this.mModelParData.Load();

            string strGetUnit = this.mModelParData.GetParameterValue("%UNITS");
            if (!string.IsNullOrEmpty(strGetUnit))
            {
                // Any non-empty value other than METRIC, in any letter case, switches to imperial.
                if (strGetUnit.Equals("METRIC", StringComparison.OrdinalIgnoreCase))
                    this.Metric = true;
                else
                    this.Metric = false;
            }
            string strDataSet = this.mModelParData.GetParameterValue("%DATASET");
            if (!string.IsNullOrEmpty(strDataSet))
            {
                this.DataSet = strDataSet;
            }

            string strImpPrecision = this.mModelParData.GetParameterValue("%IMPREC");
            // The precision follows the '/', or is the whole value when there is none; when
            // "%IMPREC" is missing, the value is empty and fails to parse.
            int index = strImpPrecision.IndexOf('/');
            string strImp = strImpPrecision.Substring(index + 1);
            int iImp;
            // For example "1/32" gives index 1, strImp "32" and a precision of 32;
            // NumberStyles.Any also lets surrounding spaces through.
            bool success = Int32.TryParse(strImp, NumberStyles.Any, CultureInfo.InvariantCulture, out iImp);
            if (success)

                this.ImperialPrecision = iImp;


            string strFlatText = this.mModelParData.GetParameterValue("%FLATEXT");
            if (!string.IsNullOrEmpty(strFlatText))
            {
                this.FlatText = strFlatText;
            }

            string strContract = this.mModelParData.GetParameterValue("%CONTRACT");
            if (!string.IsNullOrEmpty(strContract))
            {
                this.Contract = strContract;
            }


        }
    }
}
