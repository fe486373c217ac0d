/*
 * Tests licence bookkeeping against a throwaway configuration folder. Each test instance makes its
 * own temp folder, points XDG_CONFIG_HOME inside it, and Dispose restores the variable and deletes
 * the folder. The tests cover filtering of rows by version and date window, the key check that
 * rejects rows, a trial request through RegistrationWrapper, and the update check that filters the
 * appcast by licence date.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using PelriTia;
using Xunit;

namespace PelriTia.Tests
{
    public class RegistrationTests : IDisposable
    {
        /// <summary>
        /// The random name is made once per instance, and xUnit creates one instance per test, so
        /// tests never share a registration file.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string previousConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly RegistrationFileController files;

        public RegistrationTests()
        {
            // Mono reads ApplicationData from XDG_CONFIG_HOME on every call, and the file path is
            // that folder + "\.<hash>", which on Linux is a file beside it: here, inside our folder.
            Directory.CreateDirectory(folder);
            // This must come before the controller is built, so that the path check below already
            // sees the temp folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(folder, "config"));
            files = new RegistrationFileController();
            // Never the real user's file.
            Assert.StartsWith(folder, files.getFilePath());
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previousConfigHome);
            // The recursive delete also removes any registration file the test wrote.
            Directory.Delete(folder, true);
        }

        [Fact]
        public async Task FirstRunIsNeverBeforeRunAndATrialIsRefusedWithoutARow()
        {
            var wrapper = new RegistrationWrapper { identifier = files.machineIdentifer };
            // With no file on disk the request still reports success and gives NeverBeforeRun.
            Assert.True(await wrapper.requestCurrentRegistrationData(true));
            Assert.Equal(RegistrationStateType.NeverBeforeRun, wrapper.regRegistrationState);

            // RegistrationAPIPerformer answers the trial request with an empty record, so the
            // state stays NeverBeforeRun and no file is written.
            await wrapper.requestTrialActivation();
            Assert.Equal(RegistrationStateType.NeverBeforeRun, wrapper.regRegistrationState);
            Assert.False(File.Exists(files.getFilePath()));
        }

        [Fact]
        public void OnlyRowsOfThisVersionWithinTheirDatesCount()
        {
            string version = InfoPListReader.getVersionNumber();
            DateTime today = files.currentDate();
            DateTime release = InfoPListReader.getPListReleaseDate();
            Func<DateTime, int, string> day = files.dateStringWithOffset;
            // Trial windows include both ends: one ending today or starting today counts, while
            // one that ended yesterday or starts tomorrow does not.
            files.addEntryToFile(version, "TRIAL", day(today, -13), day(today, 0), "trial last day");
            files.addEntryToFile(version, "TRIAL", day(today, 0), day(today, 13), "trial first day");
            files.addEntryToFile(version, "TRIAL", day(today, -14), day(today, -1), "trial ended");
            files.addEntryToFile(version, "TRIAL", day(today, 1), day(today, 14), "trial not begun");
            // A full licence counts when it runs to the day before the release date; one ending
            // two days before does not.
            files.addEntryToFile(version, "FULL", day(release, -366), day(release, -1), "full to day before release");
            files.addEntryToFile(version, "FULL", day(release, -367), day(release, -2), "full ended earlier");
            // Rows for another version are dropped even when their dates cover today.
            files.addEntryToFile("0.9.0", "TRIAL", day(today, -1), day(today, 1), "other version");

            var kept = files.retrieveRowsForVersion(version).Select(row => row["license"]);
            // Kept rows come back in the order they were added.
            Assert.Equal(new[] { "trial last day", "trial first day", "full to day before release" }, kept);
        }

        [Fact]
        public void MissingOrEmptyFileHoldsNoRowsAndTakesTheNextOne()
        {
            string version = InfoPListReader.getVersionNumber();
            string today = files.dateStringWithOffset(files.currentDate(), 0);
            // A missing file reads as no rows.
            Assert.Empty(files.readFile().theArray);

            // Writing empty data creates the file, and reading it back still gives no rows.
            files.writeFile(new DataToWrite());
            Assert.True(File.Exists(files.getFilePath()));
            Assert.Empty(files.readFile().theArray);

            // A row counts only with the key its fields were written with.
            var forged = new DataToWrite();
            // The made-up key does not match the row's fields, so this row is dropped. Only the
            // trial row added after it survives, and its licence is the empty string.
            forged.theArray.Add(new Dictionary<string, string> { { "version", version }, { "type", "FULL" }, { "startDate", today },
                { "endDate", files.dateStringWithOffset(InfoPListReader.getPListReleaseDate(), 365) }, { "key", "made-up" }, { "license", "forged" } });
            files.writeFile(forged);
            files.addEntryToFile(version, "TRIAL", today, today, "");
            Assert.Equal(new[] { "" }, files.retrieveRowsForVersion(version).Select(row => row["license"]));
        }

        [Fact]
        public void UpdateCheckOffersReleasesWithinTheLicenceAndRenewalPastIt()
        {
            var appcast = new XmlDocument();
            appcast.LoadXml("<rss><channel>"
                + "<item><pubDate>Mon, 03 Mar 2025 10:00:00 +0000</pubDate><enclosure version='1.2.0'/></item>"
                + "<item><pubDate>Wed, 08 Jan 2025 22:44:45 -0000</pubDate><enclosure version='1.1.0'/></item>"
                + "<item><pubDate>Mon, 06 May 2024 09:00:00 +0000</pubDate><enclosure version='1.0.0'/></item>"
                + "</channel></rss>");
            var sparkle = new LorrivikSparkle();

            // With a licence date of 1 February 2025 and 1.0.0 installed, Item1 is 1.1.0, the
            // newer release published by that date (8 January). Item2 is 1.2.0, published after it
            // (3 March). 1.0.0 itself is not offered.
            var versions = sparkle.filterVersions(appcast, new DateTime(2025, 2, 1), "1.0.0");
            Assert.Equal("1.1.0", versions.Item1.version);
            Assert.Equal("1.2.0", versions.Item2.version);

            // Nothing is newer than 1.2.0, so both are null.
            var none = sparkle.filterVersions(appcast, new DateTime(2025, 2, 1), "1.2.0");
            Assert.Null(none.Item1);
            Assert.Null(none.Item2);
        }
    }
}
