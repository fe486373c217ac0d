/*
 * Keeps this machine's registration rows in a hidden file in the user's roaming application-data
 * folder. The file name is a hash of the machine identifier plus a fixed app tag. Each row is a
 * dictionary of six strings, joined with field and record marker strings into one string that
 * BinaryFormatter writes. Reading splits that string back into dictionaries. Each row stores a key
 * hashed from its version, type and dates together with the file name, and retrieveRowsForVersion
 * keeps only rows whose key recomputes and whose dates pass the trial or full rules. The file is
 * made visible before each read or write and hidden again afterwards, and cacheLocalData and
 * restoreLocalDataFromCache let a caller snapshot the contents and write them back later.
 */
using System;
using System.IO;
using System.Deployment.Application;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Windows;
using System.Reflection;
using System.Windows.Controls;
using System.Diagnostics;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

namespace PelriTia
{
    #region Web Return
    /// <summary>
    /// These exception types have no members and differ only by type, so a catch can branch on
    /// which one was thrown; APIError_Message is the only one that carries text.
    /// </summary>
    class APIError_Unknown : Exception
    {
    }
    class APIError_InternetOffline : Exception
    {
    }
    class APIError_MissingPage : Exception
    {
    }
    class APIError_NoAvailableActivations : Exception
    {
    }
    class APIError_ExpiredLicense : Exception
    {
    }
    class APIError_InvalidLicense : Exception
    {
    }
    class APIError_Message : Exception
    {
        public APIError_Message(string message) : base(message)
        {
        }
    }
    #endregion

    #region Support Classes
    /// <summary>
    /// writeFile never serializes this object itself; it flattens the rows into one string, and
    /// that string is what reaches the file.
    /// </summary>
    [Serializable]
    public class DataToWrite
    {
        /// <summary>
        /// Each dictionary is one row keyed version, type, startDate, endDate, key and license;
        /// writeFile and reduceToValidRegistrationRows index these keys directly, so a row missing
        /// one throws KeyNotFoundException.
        /// </summary>
        public List<Dictionary<string, string>> theArray = new List<Dictionary<string, string>>();
    }
    #endregion

    #region Registration Data File Controller
    class RegistrationFileController
    {
        /// <summary>
        /// This tag is mixed into both the file name and every confirmation key, so changing it
        /// leaves existing files unfound and every stored key unverifiable.
        /// </summary>
        private string machineAppIdentifier = "FMPerception_WINDOWS";
        public string machineIdentifer = "";
        private string registrationFileName = "";
        /// <summary>
        /// This is the snapshot that cacheLocalData fills and restoreLocalDataFromCache writes
        /// back; it starts empty, so a restore before any cache writes a file with no rows.
        /// </summary>
        private DataToWrite localArrayCache = new DataToWrite();
        public RegistrationFileController()
        {
            machineIdentifer = FingerPrint.Value();
            // Only the newStyleSerial value survives this constructor; it feeds the file name
            // below and is what the window copies into the wrapper as the machine identifier.
            machineIdentifer = FingerPrint.newStyleSerial();
            // Because the name depends only on the machine identifier and the fixed tag, the same
            // machine always resolves to the same file.
            registrationFileName = Toolbox.myHash(machineIdentifer + machineAppIdentifier);
        }
        /// <summary>
        /// Today's date is formatted as a short date string and parsed back, which discards the
        /// time of day from DateTime.Now before it is compared with stored date-only strings.
        /// </summary>
        public DateTime currentDate()
        {
            DateTime date = DateTime.Now;
            DateTime theDate = dateStringWithOffset(date, 0).dateStringToNSDate();
            return theDate;
        }
        public string dateStringWithOffset(DateTime theDate, int theOffset)
        {
            // The thread culture is switched to en-US only for the formatting call and then put
            // back, so ToShortDateString always yields the M/d/yyyy form whatever the user's
            // regional settings are.
            DateTime offsetDate = theDate.addDays(theOffset);
            System.Globalization.CultureInfo oldCI = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            string returnValue = offsetDate.ToShortDateString();
            System.Threading.Thread.CurrentThread.CurrentCulture = oldCI;
            return returnValue;
        }
        public string dateStringZulu(DateTime theDate)
        {
            // Converting to UTC before formatting means a local time close to midnight can print
            // as the adjacent calendar day.
            DateTime convertedDate = TimeZoneInfo.ConvertTime(theDate, TimeZoneInfo.Utc);
            System.Globalization.CultureInfo oldCI = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            string returnValue = convertedDate.ToShortDateString();
            System.Threading.Thread.CurrentThread.CurrentCulture = oldCI;
            return returnValue;
        }

        /// <summary>
        /// Attributes are cleared first because a read-only flag would make File.Delete fail; the
        /// method returns true whenever no exception escapes, including when no file existed.
        /// </summary>
        public bool wipeLocalRegistrationFile()
        {
            string path = getFilePath();
            visiblizePath(path);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            return true;
        }

        public void createFile()
        {
        }

        /// <summary>
        /// Any failure in readFileSimple, such as a missing file, a bad payload or a row with fewer
        /// than six fields, ends in empty data, unless createFile itself throws, in which case that
        /// exception is rethrown.
        /// </summary>
        public DataToWrite readFile()
        {
            try
            {
                return readFileSimple();
            }
            catch
            {
                try
                {
                    createFile();
                }
                catch
                {
                    throw;
                }
            }
            Trace.WriteLine(String.Format("  -- Returning blank data"));
            return new DataToWrite();
        }
        public DataToWrite readFileSimple()
        {
            // When no file exists this throws a bare Exception, and callers depend on readFile to
            // turn that into blank data.
            Trace.WriteLine(String.Format("Local registration file to be read."));
            string path = getFilePath();
            DataToWrite array = null;
            visiblizePath(path);
            if (File.Exists(path))
            {
                string unencodedString = RegistrationFileController.ReadFromBinaryFile<string>(path);
                // The file is hidden again as soon as its contents are in memory, so it stays
                // hidden even if the parsing below throws.
                hideFileAtPath(path);
                // The record marker separates rows and the field marker separates columns; a
                // two-row payload splits into two strings, while an empty payload gives one empty
                // string whose missing columns[1] throws, so readFile returns blank data.
                String[] rows = unencodedString.Split(new string[] { "xxxSYTERIA_RECORDxxx" }, StringSplitOptions.None);
                array = new DataToWrite();
                foreach (String row in rows)
                {
                    String[] columns = row.Split(new string[] { "xxxSYTERIA_FIELDxxx" }, StringSplitOptions.None);
                    // Columns are positional and must stay in the same order that writeFile
                    // concatenates them.
                    string version = columns[0];
                    string type = columns[1];
                    string startDate = columns[2];
                    string endDate = columns[3];
                    String key = columns[4];
                    string license = columns[5];
                    Dictionary<string, string> rowDictionary = new Dictionary<string, string>()
                    {
                        {"version", version},
                        {"type", type},
                        {"startDate", startDate},
                        {"endDate", endDate},
                        {"key", key},
                        {"license", license},
                    };
                    array.theArray.Add(rowDictionary);
                }
                return array;
            }
            throw new Exception();
        }
        /// <summary>
        /// For an application-data folder F this yields F\.&lt;hash&gt;; it returns an empty string
        /// if the folder lookup gives null.
        /// </summary>
        public String getFilePath()
        {
            string filename = registrationFileName;
            string folderPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (folderPath != null)
            {
                return folderPath + "\\" + "." + filename;
            }
            return "";
        }
        /// <summary>
        /// The whole file is rebuilt and overwritten on every write; nothing is appended.
        /// </summary>
        public void writeFile(DataToWrite array)
        {
            Trace.WriteLine(String.Format("Local registration file to be written to."));
            string path = getFilePath();
            string rowsCompiled = "";
            foreach (var aRow in array.theArray)
            {
                // No field value may contain either marker string, or the row reads back with
                // shifted or extra columns.
                String theRow = aRow["version"] + "xxxSYTERIA_FIELDxxx" + aRow["type"] + "xxxSYTERIA_FIELDxxx" + aRow["startDate"] + "xxxSYTERIA_FIELDxxx" + aRow["endDate"] + "xxxSYTERIA_FIELDxxx" + aRow["key"] + "xxxSYTERIA_FIELDxxx" + aRow["license"];
                // The record marker goes only between rows, so rows A and B become A, marker, B,
                // and zero rows produce an empty string.
                if (rowsCompiled == "")
                {
                    rowsCompiled = theRow;
                }
                else
                {
                    rowsCompiled = rowsCompiled + "xxxSYTERIA_RECORDxxx" + theRow;
                }
            }
            visiblizePath(path);
            RegistrationFileController.WriteToBinaryFile(path, rowsCompiled, false);
            hideFileAtPath(path);
            this.readFile();
        }

        /// <summary>
        /// readFile already absorbs read failures; this catch also covers an exception rethrown
        /// from createFile, leaving an empty cache.
        /// </summary>
        public void cacheLocalData()
        {
            try
            {
                localArrayCache = readFile();
            }
            catch
            {
                localArrayCache = new DataToWrite();
            }
        }
        /// <summary>
        /// If writing the cached rows fails, the file is deleted instead, and any failure of that
        /// deletion is ignored.
        /// </summary>
        public void restoreLocalDataFromCache()
        {
            try
            {
                this.createFile();
                this.writeFile(localArrayCache);
            }
            catch
            {
                try
                {
                    wipeLocalRegistrationFile();
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// This is a read-modify-write of the entire file: the key is computed here, the row is
        /// appended even if an identical one exists, and a failed write is only traced.
        /// </summary>
        public void addEntryToFile(string version, string type, string startDate, string endDate, string license)
        {
            Trace.WriteLine(String.Format("Local registration file entry to be added."));
            string key = generateConfirmationKey(version, type, startDate, endDate);
            Dictionary<string, string> rowDictionary = new Dictionary<string, string>()
            {
                {"version", version},
                {"type", type},
                {"startDate", startDate},
                {"endDate", endDate},
                {"key", key},
                {"license", license},
            };
            DataToWrite array = null;
            try
            {
                array = readFile();
            }
            catch
            {
                array = new DataToWrite();
            }
            try
            {
                array.theArray.Add(rowDictionary);
                writeFile(array);
            }
            catch
            {
                Trace.WriteLine(String.Format("-------------------------------- Failed to update local registration file -------------------------------"));
            }
        }
        /// <summary>
        /// The license text is not part of the hash, while the file name is, and that name comes
        /// from the machine identifier; a row copied from another machine therefore fails the check
        /// here.
        /// </summary>
        public string generateConfirmationKey(string version, string type, string startDate, string endDate)
        {
            return Toolbox.myHash(machineAppIdentifier + "_" + registrationFileName + "_" + version + "_" + type + "_" + startDate + "_" + endDate);
        }
        /// <summary>
        /// A row is kept only when all six values are non-null, its version equals targetVersion
        /// exactly, and its stored key matches the recomputed one; the surviving rows then go
        /// through the date rules, and any exception is swallowed.
        /// </summary>
        public List<Dictionary<string, string>> retrieveRowsForVersion(string targetVersion)
        {
            List<Dictionary<string, string>> subArray = new List<Dictionary<string, string>>();
            try
            {
                DataToWrite array = this.readFile();
                foreach (var v in array.theArray)
                {
                    string returnedVersion = v["version"];
                    string type = v["type"];
                    string startDate = v["startDate"];
                    string endDate = v["endDate"];
                    string returnedKey = v["key"];
                    string license = v["license"];
                    if (returnedVersion != null && type != null && startDate != null && endDate != null && returnedKey != null && license != null)
                    {
                        if ((returnedVersion == targetVersion) && (this.generateConfirmationKey(returnedVersion, type, startDate, endDate) == returnedKey))
                        {
                            subArray.Add(v);
                        }
                    }
                }
                subArray = reduceToValidRegistrationRows(subArray);
            }
            catch
            {
            }
            return subArray;
        }

        /// <summary>
        /// TRIAL rows pass when today lies between startDate and endDate inclusive, FULL rows pass
        /// when the build's release date minus one day is on or before endDate whatever today is,
        /// and rows of any other type are dropped.
        /// </summary>
        public List<Dictionary<string, string>> reduceToValidRegistrationRows(List<Dictionary<string, string>> theRows)
        {
            List<Dictionary<string, string>> subArray = new List<Dictionary<string, string>>();
            foreach (Dictionary<string, string> si in theRows)
            {
                string startDate = si["startDate"];
                string endDate = si["endDate"];
                string type = si["type"];
                DateTime startDateParsed = startDate.dateStringToNSDate();
                DateTime endDateParsed = endDate.dateStringToNSDate();
                DateTime currentDateParsed = currentDate();
                DateTime pListReleaseDate = InfoPListReader.getPListReleaseDate();
                // Worked example for FULL: with endDate on day D, a build released on D+1 gives D,
                // which is not later than D, so the row is kept; a build released on D+2 gives
                // D+1, so the row is dropped.
                DateTime pListReleaseDateProcessed = dateStringWithOffset(pListReleaseDate, -1).dateStringToNSDate();
                switch (type)
                {
                    case "TRIAL":
                        if (currentDateParsed.isGreaterThanOrEqualToDate(startDateParsed)
                                &&
                            currentDateParsed.isLessThanOrEqualToDate(endDateParsed))
                        {
                            subArray.Add(si);
                            Trace.WriteLine(String.Format("INSIDE DATE RANGE - TRIAL!!!!"));
                        }
                        else
                        {
                            Trace.WriteLine(String.Format("OUTSIDE DATE RANGE - TRIAL!!!!"));
                            Trace.WriteLine(String.Format("{0} ≤ {1} ≤ {2}", startDateParsed, currentDateParsed, endDateParsed));
                        }
                        break;
                    case "FULL":
                        if (pListReleaseDateProcessed.isLessThanOrEqualToDate(endDateParsed))
                        {
                            subArray.Add(si);
                            Trace.WriteLine(String.Format("INSIDE DATE RANGE - FULL!!!!"));
                        }
                        else
                        {
                            Trace.WriteLine(String.Format("OUTSIDE DATE RANGE - FULL!!!!"));
                            Trace.WriteLine(String.Format("{0} ≤ {1}", pListReleaseDateProcessed, endDateParsed));
                        }
                        break;
                    default:
                        Trace.WriteLine(String.Format("UNKNOWN LICENSE ROW TYPE!!! - {0}", type));
                        break;
                }
            }
            return subArray;
        }
        /// <summary>
        /// Setting Normal clears every attribute, hidden and read-only included; any failure, such
        /// as the file not existing, is ignored.
        /// </summary>
        public static void visiblizePath(string path)
        {
            try
            {
                File.SetAttributes(path, FileAttributes.Normal);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Hidden is added to the existing attributes rather than replacing them, and failures are
        /// ignored.
        /// </summary>
        public static void hideFileAtPath(string path)
        {
            try
            {
                File.SetAttributes(path, File.GetAttributes(path) | FileAttributes.Hidden);
            }
            catch
            {
            }
        }
        // Write Method
        public static void WriteToBinaryFile<T>(string filePath, T objectToWrite, bool append = false)
        {
            // Attributes are cleared first because opening a hidden file with FileMode.Create
            // throws UnauthorizedAccessException.
            visiblizePath(filePath);

            // FileMode.Create truncates an existing file, so the default call replaces the
            // previous contents.
            using (Stream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create))
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                binaryFormatter.Serialize(stream, objectToWrite);
            }
            hideFileAtPath(filePath);
        }

        // Read Method
        public static T ReadFromBinaryFile<T>(string filePath)
        {
            // FileMode.Open throws if the file is missing, and readFileSimple checks File.Exists
            // before calling this.
            using (Stream stream = File.Open(filePath, FileMode.Open))
            {
                var binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                binaryFormatter.Binder = new NoTypesBinder();
                // A payload that is not a T fails this cast with InvalidCastException, which
                // readFile also turns into blank data.
                return (T)binaryFormatter.Deserialize(stream);
            }
        }

        // The file only ever holds a plain string, so no type may be resolved while reading it.
        private sealed class NoTypesBinder : SerializationBinder
        {
            /// <summary>
            /// Every type name is rejected, so any payload that needs type resolution aborts with
            /// SerializationException.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new SerializationException(String.Format("Unexpected type in registration file: {0}", typeName));
            }
        }
    }
    #endregion
}
