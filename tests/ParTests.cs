/*
 * Checks the reading of name-value parameter files: how lines are cut at markers and split at
 * separators, typed lookups that fall back to defaults, and the model settings read from a
 * folder's par/model.par. Each file-based test writes its own file under a fresh temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TALLENEX.StruCam;
using Xunit;

namespace TALLENEX.Tests
{
    public class ParTests
    {
        /// <summary>
        /// Writes modelFolder/par/model.par and returns the model folder.
        /// </summary>
        private static string ModelFolder(string modelPar)
        {
            string folder = Path.Combine(Path.GetTempPath(), "tallenex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "par"));
            File.WriteAllText(Path.Combine(folder, "par", "model.par"), modelPar);
            return folder;
        }

        [Fact]
        public void ReadsAParFileWithEveryKindOfValue()
        {
            string file = Path.Combine(ModelFolder("Name=Beam A;\nFlag=on;\nSize=12.5;\nCount=7;\nCode=X;\nList=1;\nList=2;\n"), "par", "model.par");
            // A semicolon ends each line and an equals sign splits the name from the value.
            ParData parData = new ParData(file, ';', '=') { LineEndMarker = true };

            Assert.True(parData.Load());
            // Names match without regard to case, so "name" finds Name and "LIST" finds List.
            Assert.Equal("Beam A", parData.GetParameterValue("name"));
            List<string> values = new List<string> { "0" };
            // A repeated name gives every value in file order, appended after what the list
            // already holds, so the "0" stays first.
            Assert.True(parData.GetParameterValueArray("LIST", ref values));
            Assert.Equal(new[] { "0", "1", "2" }, values);
            Assert.True(parData.ProcessOnOff("FLAG", false));
            Assert.True(parData.IsValueDoubleParameter("SIZE", out double size));
            Assert.Equal(12.5, size);
            Assert.True(parData.IsValueIntegerParameter("COUNT", out int count));
            Assert.Equal(7, count);
            Assert.Equal('X', parData.ProcessChar("CODE", '?'));
            Assert.Equal(12.5, parData.ProcessDouble("SIZE", 0.0));
            Assert.Equal(7, parData.ProcessInt("COUNT", 0));
        }

        [Fact]
        public void ALineIsCutAtItsMarkerAndSplitAtItsFirstSeparator()
        {
            ParData parData = new ParData("unused.par");
            // With no separators set, the name ends at the first whitespace and the rest of the
            // line, trimmed, is the value. The starred line leaves UNITS as first set, and a line
            // with no value gives an empty one.
            parData.ProcessLine("  units   Metric Steel ");
            parData.ProcessLine("* UNITS IMPERIAL");
            parData.ProcessLine("NOSEPARATOR");
            Assert.Equal("Metric Steel", parData.GetParameterValue("UNITS"));
            Assert.Equal(string.Empty, parData.GetParameterValue("NOSEPARATOR"));

            parData.LineEnd = ';';
            parData.ParameterSeparator = ':';
            parData.LineEndMarker = true;
            // Once the line end is used as a marker, text after the first semicolon is dropped, so
            // IGNORED is never set and a line starting with a semicolon adds nothing.
            parData.ProcessLine("Grade:S355; ignored:text");
            parData.ProcessLine(";Empty:line");
            Assert.Equal("S355", parData.GetParameterValue("GRADE"));
            Assert.Equal(string.Empty, parData.GetParameterValue("IGNORED"));
            Assert.Equal(string.Empty, parData.GetParameterValue("EMPTY"));
        }

        [Fact]
        public void MissingOrUnreadableValuesGiveTheDefaults()
        {
            ParData parData = new ParData("no such file.par", ';', '=');
            Assert.False(parData.Load());
            parData.ProcessLine("FLAG=yes");
            parData.ProcessLine("NUMBER=abc");

            List<string> values = new List<string>();
            Assert.False(parData.GetParameterValueArray("MISSING", ref values));
            Assert.Empty(values);
            // The value yes reads as false despite the true default; the missing name gives the
            // default.
            Assert.False(parData.ProcessOnOff("FLAG", true));
            Assert.True(parData.ProcessOnOff("MISSING", true));
            Assert.False(parData.IsValueDoubleParameter("NUMBER", out double _));
            Assert.False(parData.IsValueIntegerParameter("MISSING", out int _));
            // Values that do not parse fall back to the given defaults, as missing names do.
            Assert.Equal('?', parData.ProcessChar("NUMBER", '?'));
            Assert.Equal(1.5, parData.ProcessDouble("NUMBER", 1.5));
            Assert.Equal(3, parData.ProcessInt("MISSING", 3));
        }

        [Fact]
        public void ReadsAModelsSettingsWrittenRightBeforeTheMarker()
        {
            // Each model line is cut at its star, which drops the comment text and the starred
            // heading. Values are trimmed, and 1/32 gives a precision of 32.
            ModelPar modelPar = new ModelPar(ModelFolder("* model settings\n%UNITS=METRIC*\n%DATASET = DS1 * comment\n%IMPREC=1/32*\n%FLATEXT=FL*\n%CONTRACT=C123*\n"));

            modelPar.Read();

            Assert.True(modelPar.Metric);
            Assert.Equal("DS1", modelPar.DataSet);
            Assert.Equal(32, modelPar.ImperialPrecision);
            Assert.Equal("FL", modelPar.FlatText);
            Assert.Equal("C123", modelPar.Contract);
        }

        [Fact]
        public void OtherUnitsAreNotMetricAndOnlyAPrecisionOf16_32Or64IsTaken()
        {
            ModelPar missing = new ModelPar(Path.Combine(Path.GetTempPath(), "no such model"));
            missing.Metric = true;
            // A missing file changes nothing: Metric keeps the value set before Read, and Contract
            // stays null.
            missing.Read();
            Assert.True(missing.Metric);
            Assert.Null(missing.Contract);

            ModelPar imperial = new ModelPar(ModelFolder("%UNITS=IMPERIAL*\n%IMPREC=1/16*\n"));
            imperial.Metric = true;
            imperial.Read();
            Assert.False(imperial.Metric);
            Assert.Equal(16, imperial.ImperialPrecision);

            // A precision of 1/10 makes Read throw.
            Assert.Throws<ArgumentOutOfRangeException>(() => new ModelPar(ModelFolder("%IMPREC=1/10*\n")).Read());
        }
    }
}
