/*
 * Parses a parameter file of name/value lines and answers lookups by name. Load reads the file
 * line by line through ProcessLine, which fills two parallel lists: index i of the names matches
 * index i of the values, and every getter scans those lists. The separator and line-end settings
 * must be set before Load, because they only act on lines as they are parsed. Names are stored
 * trimmed and upper-cased with the invariant culture, and queries are upper-cased the same way, so
 * lookups ignore the letter case of names.
 */
namespace TALLENEX.StruCam
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    public class ParData
    {
        private bool mblnLineEndMarker;
        private char mParameterSeparator;
        private char mLineEndCharacter;
        /// <summary>
        /// Parallel to mParameterValues; entries are only ever appended, so duplicate names in a
        /// file, or the lines of a second Load, are kept in order.
        /// </summary>
        private List<string> mParameterNames;
        private List<string> mParameterValues;
        private string mDataSource;

        public ParData(string fileName)
        {
            this.mParameterNames = new List<string>();
            this.mParameterValues = new List<string>();
            this.mDataSource = fileName;
            // With these defaults each line is split at its first space, and the line-end
            // character has no effect because the marker is off.
            this.mLineEndCharacter = '\0';
            this.mParameterSeparator = ' ';
            this.mblnLineEndMarker = false;
        }

        public ParData(string fileName, char endOfLineCharacter, char parameterSeperator)
        {
            this.mParameterNames = new List<string>();
            this.mParameterValues = new List<string>();
            this.mDataSource = fileName;
            this.mLineEndCharacter = endOfLineCharacter;
            this.mParameterSeparator = parameterSeperator;
            // This overload also leaves the marker off, so the given line-end character has no
            // effect until LineEndMarker is set to true.
            this.mblnLineEndMarker = false;
        }

        /// <summary>
        /// Whether to use the EndOfLineCharacter as an EndOfLine marker
        /// </summary>
        public bool LineEndMarker
        {
            get
            {
                return this.mblnLineEndMarker;
            }
            set
            {
                this.mblnLineEndMarker = value;
            }
        }

        /// <summary>
        /// The separator that divides parameter names from parameter values.
        /// </summary>
        public char ParameterSeparator
        {
            get
            {
                return this.mParameterSeparator;
            }
            set
            {
                this.mParameterSeparator = value;
            }
        }

        /// <summary>
        /// The character that delineates the end of an instruction in the
        /// parameter file.
        /// </summary>
        public char LineEnd
        {
            get
            {
                return this.mLineEndCharacter;
            }
            set
            {
                this.mLineEndCharacter = value;
            }
        }

        public void ProcessLine(string line)
        {
            string strTemp = line.Trim();
            if (strTemp.Length > 0)
            {
                // A line whose first non-blank character is '*' is skipped, whatever LineEnd is
                // set to.
                if (strTemp[0] != '*')
                {
                    string strValue;
                    if (this.mblnLineEndMarker)
                    {
                        // Only the text before the first line-end character counts; for example
                        // with '*' and '=' the line "%UNITS = METRIC * note" keeps "%UNITS =
                        // METRIC ".
                        int index = strTemp.IndexOf(this.mLineEndCharacter);
                        if (index >= 0)
                        {
                            strValue = strTemp.Substring(0, index);
                        }
                        else
                        {
                            strValue = strTemp;
                        }
                    }
                    else
                    {
                        strValue = strTemp;
                    }

                    int i;
                    i = strValue.IndexOf(this.mParameterSeparator);
                    // A line with no separator is dropped, and the split is at the first
                    // separator, so a value may itself contain that character. In the example
                    // above the name becomes "%UNITS" and the value "METRIC"; a line ending in the
                    // separator stores an empty value.
                    if (i >= 0)
                    {
                        string strName = strValue.Substring(0, i);
                        string strNameTrimmedAndUpCased = TrimAndMakeUpper(strName);
                        string strTempValue = String.Empty;
                        if (i >= strValue.Length)
                        {
                            strTempValue = String.Empty;
                        }
                        else
                        {
                            strTempValue = strValue.Substring(i + 1, strValue.Length - i - 1);
                        }

                        string strValueTrimmed = strTempValue.Trim();

                        this.mParameterNames.Add(strNameTrimmedAndUpCased);
                        this.mParameterValues.Add(strValueTrimmed);
                    }
                }
            }
        }

        private static string TrimAndMakeUpper(string strOriginal)
        {
            return strOriginal.Trim().ToUpper(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the value of the first matching entry, or an empty string when none matches, so
        /// callers cannot tell a missing name from an empty value.
        /// </summary>
        public string GetParameterValue(string parameter)
        {
            int iParFileLength = this.mParameterNames.Count;
            string strParameterUpper = parameter.ToUpper(CultureInfo.InvariantCulture);
            for (int i = 0; i < iParFileLength; i++)
            {
                if (this.mParameterNames[i] == strParameterUpper)
                    return this.mParameterValues[i];
            }

            return string.Empty;
        }


        /// <summary>
        /// Appends every matching value, in file order, to the caller's list without clearing it
        /// first, and returns true if at least one entry matched.
        /// </summary>
        public bool GetParameterValueArray(string parameter, ref List<string> listOfValues)
        {
            bool bReturnValue = false;
            int iParFileLength = this.mParameterNames.Count;
            string strParameterUpper = parameter.ToUpper(CultureInfo.InvariantCulture);

            for (int i = 0; i < iParFileLength; i++)
            {
                if (this.mParameterNames[i] == strParameterUpper)
                {
                    listOfValues.Add(this.mParameterValues[i]);
                    bReturnValue = true;
                }
            }
            return bReturnValue;
        }

        /// <summary>
        /// Loads the parameters from the data source file.
        /// </summary>
        /// <returns>
        /// False if the file could not be read.
        /// </returns>
        public bool Load()
        {
            bool bReturnValue = true;
            StreamReader streamReader = null;
            try
            {
                // Lines are stored as they are read, so if reading fails part way, the earlier
                // lines stay stored even though false is returned.
                using (streamReader = File.OpenText(this.mDataSource))
                {
                    string strLineRead;
                    while ((strLineRead = streamReader.ReadLine()) != null)
                    {
                        this.ProcessLine(strLineRead);
                    }
                }
            }
            catch (Exception exceptionInstance)
            {
                string strErrormessage = "Error Loading Par Data with " + exceptionInstance.Message;
                // Any exception, including a missing file, is caught and shown to the caller only
                // through the false result.
                bReturnValue = false;
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Close();
                }
            }

            return bReturnValue;
        }

        /// <summary>
        /// Helper method to return a ON/OFF expression correctly.
        /// </summary>
        /// <param name="parameterValue">The name of the parameter that should be ON /OFF</param>
        /// <param name="bDefault">The default value if there is no entry for ON /OFF in Par file.
        /// </param>
        /// <returns></returns>
        public bool ProcessOnOff(string parameterValue, bool bDefault)
        {
            bool bReturnValue;
            string strTemp = this.GetParameterValue(parameterValue);
            if (!string.IsNullOrEmpty(strTemp))
            {
                // "ON" in any letter case gives true, and any other non-empty value, such as
                // "YES", gives false; only a missing or empty value falls back to bDefault.
                if (String.Compare(strTemp, "ON", true, CultureInfo.InvariantCulture) == 0)
                    bReturnValue = true;
                else
                    bReturnValue = false;
            }
            else
                bReturnValue = bDefault;
            return bReturnValue;
        }

        public bool IsValueDoubleParameter(string parameterName, out double value)
        {
            value = 0.0D;
            bool bValueSet;
            string strGetParameterValue = this.GetParameterValue(parameterName);
            // NumberStyles.Any with the invariant culture accepts forms like " 1,250.5 " as
            // 1250.5; an empty or missing value returns false and leaves value at zero.
            if (!string.IsNullOrEmpty(strGetParameterValue))
                bValueSet = Double.TryParse(strGetParameterValue,
                                          NumberStyles.Any,
                                          CultureInfo.InvariantCulture,out value);
            else
                bValueSet =  false;
            return bValueSet;
        }

        public bool IsValueIntegerParameter(string parameterName, out int value)
        {
            value = 0;
            bool bValueSet;
            string strGetParameterValue = this.GetParameterValue(parameterName);
            // With NumberStyles.Any, "12.0" parses as 12 but "12.5" fails, which leaves value at
            // zero and returns false.
            if (!string.IsNullOrEmpty(strGetParameterValue))
                bValueSet = Int32.TryParse(strGetParameterValue,
                                            NumberStyles.Any,
                                            CultureInfo.InvariantCulture,out value);
            
            else
                bValueSet = false;
            return bValueSet;
        }

        public char ProcessChar(string parameterName,char defaultValue)
        {
            char cParameterValue = defaultValue;
            string strGetParameterValue = this.GetParameterValue(parameterName);
            if (!string.IsNullOrEmpty(parameterName))
            {
                char cParseValue;
                // Char.TryParse succeeds only for a value of exactly one character, so a missing
                // value, or one like "AB", keeps defaultValue.
                bool bValueSuccesfullyParsed = Char.TryParse(strGetParameterValue, out cParseValue);
                if (bValueSuccesfullyParsed)
                {
                    cParameterValue = cParseValue;
                }
            }

            return cParameterValue;
        }

        public double ProcessDouble(string parameterName, double defaultValue)
        {
            double dblParameterValue = defaultValue;
            string strGetParameterValue = this.GetParameterValue(parameterName);
            if (!string.IsNullOrEmpty(parameterName))
            {
                double dblParseValue;
                // A missing parameter comes back as an empty string, which fails to parse, so
                // defaultValue is returned both for missing and for unparsable entries.
                bool bValueSuccesfullyParsed = Double.TryParse(strGetParameterValue, 
                                              NumberStyles.Any, 
                                              CultureInfo.InvariantCulture,
                                              out dblParseValue);
                if (bValueSuccesfullyParsed)
                {
                    dblParameterValue = dblParseValue;
                }
            }
            return dblParameterValue;
        }

        public int ProcessInt(string parameterName,  int defaultValue)
        {
            int iParameterValue = defaultValue;
            string strGetParameterValue = this.GetParameterValue(parameterName);
            if (!string.IsNullOrEmpty(parameterName))
            {
                int iParseValue;
                // As in ProcessDouble, a missing or unparsable value keeps defaultValue; a
                // fractional value such as "2.5" fails to parse and also keeps it.
                bool bValueSuccesfullyParsed = Int32.TryParse(strGetParameterValue,
                                                              NumberStyles.Any,
                                                              CultureInfo.InvariantCulture,
                                                              out iParseValue);
                if (bValueSuccesfullyParsed)
                {
                    iParameterValue = iParseValue;
                }
            }

            return iParameterValue;
        }
    }
}
