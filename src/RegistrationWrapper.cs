/*
 * Tracks whether the app has a full license, a trial or nothing for the current version, and
 * renders that status as HTML. requestCurrentRegistrationData reads rows for this version from the
 * file controller, using a FULL row first, then a TRIAL row, and calls the server only when
 * neither exists and remoteAlso is true. Server records from searchActivations are ranked and
 * passed through updateWrapperWithServerLicenseData, which sets the type/state pair and the dates;
 * completePopulationOfWrapperRegardlessOfSource then derives the day counts and the support
 * message. Callers must set license and identifier before the activation, trial and deactivation
 * calls, and read getWebViewContent only after a request has finished.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;

namespace PelriTia
{
    /// <summary>
    /// Request methods report results by overwriting this instance's fields rather than by
    /// returning data, so one instance carries the status from a request to the later UI call.
    /// </summary>
    class RegistrationWrapper
    {

        // //
        //REGISTRATION WRAPPER - AT A HIGH LEVEL
        // //

        //
        //A "Registration server interface".  The class "receives" different pieces of
        //information and OUTPUTS what the application can do.
        //

        // //
        //DATA RETRIEVAL
        // //

        //
        // 1) Look in local data file
        // 2) Do a check to see if local data file has a trial or full. If so, populate wrapper.
        // 3) Query server for data
        //


        // //
        //BACKEND OTHER #1 - Stuff to fill out
        // //
        public string identifier = "";
        /// <summary>
        /// license holds the registration code. Callers set it before registerStep1CheckLicense or
        /// deactivation. Local rows and server records then overwrite it, and every non-full
        /// outcome resets it to "". identifier is sent with the search, activate, deactivate and
        /// trial calls.
        /// </summary>
        public string license = "";


        /// <summary>
        /// Used only in the displayed text. Actual trial end dates come from the stored rows or
        /// from server records.
        /// </summary>
        private int regTrialDurationMax = 14;                       //in days
        private int regFullDurationMax = 365;                       //in days

        /// <summary>
        /// Type and state are always assigned together. getWebViewContent switches on the state
        /// alone, and the initial Unknown produces the "could not reach the registration server"
        /// text.
        /// </summary>
        public RegistrationLicenseType regLicenseType   = RegistrationLicenseType.Unknown;
        public RegistrationStateType regRegistrationState   = RegistrationStateType.Unknown;

        /// <summary>
        /// DateTime(1, 1, 1) is DateTime.MinValue and serves as the "no date" sentinel. Code
        /// further on compares date fields against this value to decide whether a date is known.
        /// </summary>
        private DateTime regLicenseStartDate        = new DateTime(1, 1, 1);
        public DateTime regLicenseEndDate          = new DateTime(1, 1, 1);

        /// <summary>
        /// Refreshed from fileController.currentDate() on every population, so the day counts
        /// reflect the moment of the last request.
        /// </summary>
        private DateTime regCurrentDate = new DateTime(1, 1, 1);
        //FROM-APP variables
        public int regLicenseDuration;
        /// <summary>
        /// Whole days from the start date to today. The value is negative if the start date lies in
        /// the future.
        /// </summary>
        public int regDaysConsumed;
        /// <summary>
        /// Whole days from today to the end date. It becomes negative once the end date has passed
        /// and is shown unchanged in the trial text.
        /// </summary>
        private int regDaysRemaining;
        /// <summary>
        /// When this is not the sentinel, completePopulationOfWrapperRegardlessOfSource builds the
        /// support/renewal message from it. Only full-license paths set it to a real date.
        /// </summary>
        private DateTime regLastFullLicenseEndDate = new DateTime(1, 1, 1);

        // //
        //CONTROLLERS
        //  These take the stored data and access the server
        // //

        private RegistrationFileController      fileController = new RegistrationFileController();
        /// <summary>
        /// Both controllers live as long as the wrapper: fileController reads and writes the local
        /// row cache and supplies the current date, and apiPerformer makes the server calls.
        /// </summary>
        private RegistrationAPIPerformer         apiPerformer = new RegistrationAPIPerformer();

        // //
        //OXYREG LIBRARY STUFF
        // //

        private string supportMessage = "";


        // //
        //WRAPPERS ABOVE THE WRAPPER
        // //

        private string registerCompletionHandler;


        private void completionHandler()
        {
        }
        
        private void finalCompletionHandler()
        {

        }

       

        // //
        //INITIAL RETRIEVAL
        // //


        //
        //        Wrapper call - FULL AVAILABLE
        //

        public async Task<bool> requestCurrentRegistrationData(bool remoteAlso)
        {
            // Returns true once any status has been loaded, whether from the local file or from
            // the server.
            Trace.WriteLine("requestCurrentRegistrationData");

            //Get any existing local data from file (if it's there)
            List<Dictionary<string, string>> cachedRows = fileController.retrieveRowsForVersion(InfoPListReader.getVersionNumber());

            // Each row's "type" key is read with the dictionary indexer, which throws
            // KeyNotFoundException for a row that lacks it.
            var fullRows = cachedRows.FindAll(obj => obj["type"] == "FULL");

            // A full row outranks a trial row. When several rows of a kind exist, only the first
            // in file order is used.
            if (fullRows.Count > 0)
            {
                Trace.WriteLine("-- Found a full row");
                populateWrapperFromLocalRow(fullRows[0]);

                // The end date was just parsed by populateWrapperFromLocalRow, so this compares
                // the parsed value with the sentinel.
                DateTime? endDateForFull = regLicenseEndDate;
                if (endDateForFull != new DateTime(1, 1, 1))
                {
                    regLastFullLicenseEndDate = (DateTime)endDateForFull;
                    // Population runs a second time because regLastFullLicenseEndDate is set only
                    // now, and the support message depends on it. Without this call a cached full
                    // license would show no renewal text.
                    completePopulationOfWrapperRegardlessOfSource();
                }
                else
                {
                    regLastFullLicenseEndDate = new DateTime(1, 1, 1);
                }

                // Returns without contacting the server even when remoteAlso is true, so a cached
                // full license is never rechecked here.
                return true;
            }


            var trialRows = cachedRows.FindAll(obj => obj["type"] == "TRIAL");
            if (trialRows.Count > 0)
            {
                Trace.WriteLine("-- Found a trial row");
                // regLastFullLicenseEndDate is not touched on this path, so a trial row alone adds
                // a support message only if an earlier call left that date set.
                populateWrapperFromLocalRow(trialRows[0]);
                return true;
            }



            Trace.WriteLine("-- Found no rows.  Will have to look on server");
            //We didn't have anything locally, so check it out on the server..
            var serverResult = (remoteAlso ? await requestCurrentRegistrationDataFromServer() : false);

            return serverResult;
        }

        //
        //        Local Helpers
        //

        public void populateWrapperFromLocalRow(Dictionary<string, string> data)
        {
            //This handles trial/full status - and it handles "troll" situations of someone editing the file by hand.
            var setLicenseTypeType = data["type"];
            // The text is matched exactly and is case-sensitive. Any other value, such as a
            // hand-edited "full", yields Unknown for both fields.
            switch (setLicenseTypeType) {
                case "FULL":
                regLicenseType = RegistrationLicenseType.Full;
                regRegistrationState = RegistrationStateType.FullActive;
                break;
                case "TRIAL":
                regLicenseType = RegistrationLicenseType.Trial;
                regRegistrationState = RegistrationStateType.TrialInProgress;
                break;
                default:
                regLicenseType = RegistrationLicenseType.Unknown;
                regRegistrationState = RegistrationStateType.Unknown;
                break;
            }

            // The null check covers a stored null value. A missing key throws from the indexer
            // before the comparison is reached.
            if (data["startDate"] != null)
            {
                // Only element [0] of componentsSeparatedByString(" ") is parsed, so any time
                // portion after the first space is ignored.
                regLicenseStartDate = StringExtension.dateStringToNSDate(data["startDate"].componentsSeparatedByString(" ")[0]);
            }
            else
            {
                // The fallback is a fixed date string, not the DateTime(1, 1, 1) sentinel, so
                // checks against the sentinel further on treat it as a real date.
                regLicenseStartDate = StringExtension.dateStringToNSDate("1/1/2001");
            }

            if (data["endDate"] != null)
            {
                regLicenseEndDate = StringExtension.dateStringToNSDate(data["endDate"].componentsSeparatedByString(" ")[0]);
            }
            else
            {
                regLicenseEndDate = StringExtension.dateStringToNSDate("1/1/2001");
            }

            // The code is kept only for a Full row. Trial and unknown rows clear it, so no license
            // value is carried out of them.
            if (data["license"] != null && regLicenseType == RegistrationLicenseType.Full) { license = data["license"]; } else { license = ""; }



            completePopulationOfWrapperRegardlessOfSource();
        }



        private void completePopulationOfWrapperRegardlessOfSource()
        {
            // The current date is taken from the file controller rather than read directly, so all
            // three day counts share one "today".
            regCurrentDate = fileController.currentDate();

            // Calculate summary data
            DateTime startDate = regLicenseStartDate;
            DateTime endDate = regLicenseEndDate;
            DateTime currentDate = regCurrentDate;

            // Worked example: start on day 0, end on day 14, today on day 5 gives duration 14,
            // consumed 5 and remaining 9. With today on day 20, remaining is -6.
            regLicenseDuration = daysBetweenDate(startDate, endDate);
            regDaysConsumed = daysBetweenDate(startDate, currentDate);
            regDaysRemaining = daysBetweenDate(currentDate, endDate);

            // Runs only when a full-license end date is known. Otherwise supportMessage keeps
            // whatever value it already had.
            if (regLastFullLicenseEndDate != new DateTime(1, 1, 1))
            {
                // The end date is formatted for display by dateStringWithOffset with an offset of
                // 0.
                var versionPlusExpiration = fileController.dateStringWithOffset(regLastFullLicenseEndDate, 0);

                // The renewal link carries the current license value as a query parameter. If
                // license is "" at this point, the parameter is empty.
                supportMessage = "<span class=\"normal\">You may use any versions of FMPerception released before <span class=\"content\">" + versionPlusExpiration + "</span>.</p>" +
                                                        "<a href=\"https://www.geistinteractive.com/checkout/?edd_license_key=" + license + "&download_id=82638\">Renew your support</a>.</span></p>" +
                                                        "<span class=\"normal\">Because FMPerception is not <i>continuously</i> checking the registration server, you may need to <a href=\"http://FMPERCEPTION_ACTION_REFRESH\">refresh</a> your registration info before FMPerception will notice a renewal of support.</span></p>" +
                                                        "<span class=\"normal\">Close this window to proceed.</span>";
            }
        }

        /// <summary>
        /// Signed count of whole calendar days. Because .Date drops the time of day, 23:00 on one
        /// day to 01:00 on the next counts as 1, and reversed arguments give a negative result.
        /// </summary>
        private int daysBetweenDate(DateTime startDate, DateTime endDate)
        {
            var difference = (endDate.Date - startDate.Date).Days;

            return difference;
        }

        /// <summary>
        /// Maps a server record's isTrial/isExpired flags to a type/state pair, then takes the
        /// dates from the record. The flags are compared against 0 and 1 only.
        /// </summary>
        private void updateWrapperWithServerLicenseData(LicenseInfoRecord data)
        {
            //First do the consumer-facing data
            Trace.WriteLine("updateWrapperWithServerLicenseData");

            // Not a trial and not expired: an active full license, so the code from the record is
            // kept.
            if (data.isTrial == 0 && data.isExpired == 0)
            {
                regLicenseType = RegistrationLicenseType.Full;
                regRegistrationState = RegistrationStateType.FullActive;

                updateLicenseFromData(data);
            }
            else if (data.isTrial == 0 && data.isExpired == 1 && InfoPListReader.supportExpirationDateStringAfterReleaseDate(data.dateExpires) == true)
            {
                // An expired full license still counts as Full when
                // supportExpirationDateStringAfterReleaseDate accepts its expiry date for this
                // build. The lookup is done once per record.
                regLicenseType = RegistrationLicenseType.Full;
                regRegistrationState = RegistrationStateType.FullExpiredButActiveVersion;

                updateLicenseFromData(data);
            }
            else if (data.isTrial == 0 && data.isExpired == 1)
            {
                // An expired full license that does not cover this build gets type None and loses
                // its code.
                regLicenseType = RegistrationLicenseType.None;
                regRegistrationState = RegistrationStateType.FullExpired;

                license = "";
            }
            else if (data.isTrial == 1 && data.isExpired == 0)
            {
                regLicenseType = RegistrationLicenseType.Trial;
                regRegistrationState = RegistrationStateType.TrialInProgress;

                license = "";
            }
            else if (data.isTrial == 1 && data.isExpired == 1)
            {
                regLicenseType = RegistrationLicenseType.None;
                regRegistrationState = RegistrationStateType.TrialExpired;

                license = "";
            }
            else
            {
                // Any flag values other than 0 or 1, for example isTrial 2, end up here.
                regLicenseType = RegistrationLicenseType.None;
                regRegistrationState = RegistrationStateType.Unknown;

                license = "";
            }

            var datastring = data.dateCreated;
            // Dates are taken from the record in every branch, including the None and Unknown
            // outcomes.
            regLicenseStartDate = StringExtension.dateStringToNSDate(datastring);

            var datastring2 = data.dateExpires;
            regLicenseEndDate = StringExtension.dateStringToNSDate(datastring2);
            
            // Only Full outcomes, including expired-but-covered ones, move
            // regLastFullLicenseEndDate, which controls the support message.
            if (regLicenseType == RegistrationLicenseType.Full)
            {
                regLastFullLicenseEndDate = regLicenseEndDate;
            }

            // Recomputes the day counts and support message from the dates just set.
            completePopulationOfWrapperRegardlessOfSource();
        }

        private void updateLicenseFromData(LicenseInfoRecord data)
        {
            var licenseData = data.license;

            // A null code from the server becomes "", so license is never null after this.
            if (licenseData != null) { license = licenseData; } else { license = ""; }
        }




        //
        //        Wrapper call - REQUEST FROM SERVER
        //

        public async Task<bool> requestCurrentRegistrationDataFromServer()
        {
            // Cleared first so that a message from an earlier request does not survive when no
            // branch below sets one.
            supportMessage = "";

            // Exceptions from searchActivations are not caught here and reach the caller.
            var results = await apiPerformer.searchActivations(identifier);

            // From here the records are checked in a fixed priority: active full, expired full
            // covering this build, active trial, expired trial, no trials, then the remaining
            // fallbacks. The first match returns.
            Trace.WriteLine(String.Format("searchActivations complete ({0} found) - Processing results", results.Count));
            var resultCompleted = false;
            
            // Find last date for valid active full license
            var fullFiltered = results.FindAll(obj => obj.isTrial == 0);
            // This looks at every non-trial record, expired or not, to find the latest
            // full-license end date.
            if (fullFiltered.Count != 0)
            {
                // The highest recid is taken as the newest record. FirstOrDefault cannot return
                // null here because the list is non-empty.
                var endDateObject = fullFiltered.OrderByDescending(obj => obj.recid).FirstOrDefault().dateExpires;

                if (endDateObject != null)
                {
                    regLastFullLicenseEndDate = StringExtension.dateStringToNSDate(endDateObject);
                }
                else
                {
                    regLastFullLicenseEndDate = new DateTime(1, 1, 1);
                }
            }
            else
            {
                regLastFullLicenseEndDate = new DateTime(1, 1, 1);
            }

            // Get any Activations and load them
            var fullActiveLicenses = results.FindAll(obj => obj.isTrial == 0 && obj.isExpired == 0);
            // When several active full licenses exist, the first in server order is used, not the
            // highest recid.
            if (fullActiveLicenses.Count > 0)
            {
                Trace.WriteLine("Full license already in progress...");
                // This sets the state and recomputes the support message with the formatted end
                // date. It also replaces regLastFullLicenseEndDate with this record's end date.
                updateWrapperWithServerLicenseData(fullActiveLicenses[0]);

                var activationStart = fullActiveLicenses[0].dateCreated;
                var activationEnd = fullActiveLicenses[0].dateExpires;

                if (activationStart != null && activationEnd != null)
                {
                    // Caching a FULL row lets the next requestCurrentRegistrationData succeed
                    // without the server. license was set from this record just above.
                    fileController.addEntryToFile(InfoPListReader.getVersionNumber(), "FULL", activationStart, activationEnd, license);
                    // Overwrites the message built during population, so the raw server date
                    // string is shown instead of the formatted one.
                    supportMessage = "<span class=\"normal\">You may use any versions of FMPerception released before <span class=\"content\">" + activationEnd + "</span>.</p>" +
                                                        "<a href=\"https://www.geistinteractive.com/checkout/?edd_license_key=" + license + "&download_id=82638\">Renew your support</a>.</span></p>" +
                                                        "<span class=\"normal\">Because FMPerception is not <i>continuously</i> checking the registration server, you may need to <a href=\"http://FMPERCEPTION_ACTION_REFRESH\">refresh</a> your registration info before FMPerception will notice a renewal of support.</span></p>" +
                                                        "<span class=\"normal\">Close this window to proceed.</span>";
                }

                resultCompleted = true;

                // cache the data locally
                finalCompletionHandler();

                return true;
            }

            Trace.WriteLine("No active Full Licenses");

            // Look for Expired Full License
            var expiredFullLicenses = results.FindAll(obj => obj.isTrial == 0 && obj.isExpired == 1);
            // Reached only when no full license is active.
            if (expiredFullLicenses.Count > 0 && resultCompleted == false)
            {
                // The newest expired full license by recid is the one tested against this build's
                // release date.
                var activation = expiredFullLicenses.OrderByDescending(obj => obj.recid).FirstOrDefault();

                var activationStart = activation.dateCreated;
                var activationEnd = activation.dateExpires;

                //Runs when the full license has expired but still covers this version
                if (activationStart != null && activationEnd != null && InfoPListReader.supportExpirationDateStringAfterReleaseDate(activationEnd) == true)
                {
                    // This license no longer has active support but still covers the running
                    // build, so it is cached as FULL.
                    Trace.WriteLine("Expired Full License located (within expiration support)...");

                    fileController.addEntryToFile(InfoPListReader.getVersionNumber(), "FULL", activationStart, activationEnd, license);
                    supportMessage = "<span class=\"normal\">You may use any versions of FMPerception released before <span class=\"content\">" + activationEnd + "</span>.</p>" +
                                                            "<a href=\"https://www.geistinteractive.com/checkout/?edd_license_key=" + license + "&download_id=82638\">Renew your support</a>.</span></p>" +
                                                            "<span class=\"normal\">Because FMPerception is not <i>continuously</i> checking the registration server, you may need to <a href=\"http://FMPERCEPTION_ACTION_REFRESH\">refresh</a> your registration info before FMPerception will notice a renewal of support.</span></p>" +
                                                            "<span class=\"normal\">Close this window to proceed.</span>";


                    // These assignments are repeated by updateWrapperWithServerLicenseData, which
                    // derives the same pair again from the flags and the release-date check.
                    regRegistrationState = RegistrationStateType.FullExpiredButActiveVersion;
                    regLicenseType = RegistrationLicenseType.Full;

                    updateWrapperWithServerLicenseData(activation);
                    resultCompleted = true;

                    // cache the data locally
                    finalCompletionHandler();

                    return true;
                }

                // An expired license that does not cover this build does not return. It leaves a
                // shorter message with only the renewal link, and control falls through to the
                // trial checks.
                if (activationEnd != null)
                {
                    supportMessage = "<span class=\"normal\">You may use any versions of FMPerception released before <span class=\"content\">" + activationEnd + "</span>.</p>" +
                                                        "<a href=\"https://www.geistinteractive.com/checkout/?edd_license_key=" + license + "&download_id=82638\">Renew your support</a>.</span></p>";
                }
            }
            else
            {
                Trace.WriteLine("No dead full licenses (1)");
            }

            // Active trial found
            var trials = results.FindAll(obj => obj.isTrial == 1 && obj.isExpired == 0);
            // An active trial is chosen only when no full license qualified above.
            if (trials.Count > 0 && resultCompleted == false)
            {
                Trace.WriteLine("Trial already in progress...");
                var activationStart = trials[0].dateCreated;
                var activationEnd = trials[0].dateExpires;

                if (activationStart != null && activationEnd != null)
                {
                    // The trial row is cached with an empty license so a later local load yields
                    // Trial/TrialInProgress.
                    fileController.addEntryToFile(InfoPListReader.getVersionNumber(), "TRIAL", activationStart, activationEnd, "");
                }
                updateWrapperWithServerLicenseData(trials[0]);
                resultCompleted = true;

                // cache the data locally
                finalCompletionHandler();

                return true;
            }

            Trace.WriteLine("No active trials");

            // 
            // expired trial found
            //
            var deadTrials = results.FindAll(obj => obj.isTrial == 1 && obj.isExpired == 1);
            // Expired trials are considered only when no trial is active.
            if (deadTrials.Count > 0 && resultCompleted == false)
            {
                Trace.WriteLine("Expired Trial Located...");

                // The newest expired trial by recid decides the outcome.
                var deadTrial = deadTrials.OrderByDescending(obj => obj.recid).FirstOrDefault();

                var activationEnd = deadTrial.dateExpires;

                if (activationEnd != null)
                {
                    // d counts the days since the trial ended. With d = 400 the machine is treated
                    // as never run and can be offered a new trial; with d = 30 the record gives
                    // TrialExpired. If dateExpires is null, no state is changed.
                    var d = daysBetweenDate(StringExtension.dateStringToNSDate(activationEnd), fileController.currentDate());

                    if (d > 365)
                    {
                        regLicenseType = RegistrationLicenseType.None;
                        regRegistrationState = RegistrationStateType.NeverBeforeRun;
                    }
                    else
                    {
                        updateWrapperWithServerLicenseData(deadTrial);
                    }
                }

                resultCompleted = true;

                // cache the data locally
                finalCompletionHandler();

                return true;
            }

            Trace.WriteLine("No dead trials");

            // With no trial records of any kind, the status is NeverBeforeRun, even when an
            // expired full license that does not cover this build was found above.
            if (deadTrials.Count == 0 && resultCompleted == false)
            { // never before run
                Trace.WriteLine("No Previous Trials Located...");

                regLicenseType = RegistrationLicenseType.None;
                regRegistrationState = RegistrationStateType.NeverBeforeRun;
                resultCompleted = true;

                // cache the data locally
                finalCompletionHandler();

                return true;
            }

            Trace.WriteLine("No-wise eligible for trial");

            //
            // We are not eligible for a trial, but there is an expired full license available
            //
            if (expiredFullLicenses.Count > 0 && resultCompleted == false)
            {
                Trace.WriteLine("Expired Full License located...");

                regLicenseType = RegistrationLicenseType.None;
                regRegistrationState = RegistrationStateType.FullExpired;

                var activation = expiredFullLicenses.OrderByDescending(obj => obj.recid).FirstOrDefault();

                updateWrapperWithServerLicenseData(activation);
                resultCompleted = true;

                // cache the data locally
                finalCompletionHandler();

                return true;
            }

            Trace.WriteLine("No dead full licenses (2)");


            if (resultCompleted == false)
            { // default case - I guess it's never been run before.
                Trace.WriteLine("Default Case - I guess it's never been run before.");

                regLicenseType = RegistrationLicenseType.None;
                regRegistrationState = RegistrationStateType.NeverBeforeRun;
                resultCompleted = true;

                // cache the data locally
                finalCompletionHandler();

                return true;
            }
            //end if resultCompleted

            return false;
        }

        /// <summary>
        /// Shows the error dialog matching the exception type.
        /// </summary>
        private void failedSearchActivations(Exception errorInfo)
        {
            Trace.WriteLine("failedSearchActivations");
            raiseDialogForAPIErrorMessage(errorInfo);
        }


        // //
        //UI-FACING - HTML VERSION
        // //

        public string getWebViewContent()
        {
            string htmlContents = "";

            // Each state writes a heading and body. supportMessage is appended after the switch
            // whatever the state.
            switch (regRegistrationState)
            {
                case RegistrationStateType.FullActive:
                    htmlContents += "<span class=\"content\">FMPerception Registered</span><BR>";
                    htmlContents += "<BR>";
                    htmlContents += "<span class=\"normal\">Thank you very much for registering FMPerception.</span>";
                    break;
                case RegistrationStateType.FullExpiredButActiveVersion:
                    htmlContents += "<span class=\"content\">FMPerception Registered (Support Expired!)</span><BR>";
                    htmlContents += "<BR>";
                    htmlContents += "<span class=\"normal\">Thank you very much for registering FMPerception.</span><BR>";
                    htmlContents += "<BR>";
                    htmlContents += "<span class=\"normal\">Please note that your support has expired, so you may not use any newer versions of FMPerception.  </span>";
                    break;
                case RegistrationStateType.FullExpired:
                    htmlContents += "<span class=\"content\">FMPerception Support Expired</span><BR>";
                    htmlContents += "<BR>";

                    // Start and end dates are printed with the "d" short-date pattern of the
                    // current culture.
                    var endDate = regLicenseEndDate;
                    var startDate = regLicenseStartDate;
                    var String1 = startDate.ToString("d");
                    var String2 = endDate.ToString("d");

                    // The placeholders are filled with the start date, the trial length, the
                    // product page URL and the end date, in that order.
                    htmlContents += String.Format("<span class=\"normal\">You last purchased FMPerception on <span class=\"content\">{0}</span>, and your 365 days of free updates has expired." +
                                                                "<ul><li>To use this version, you may start a new {1}-day free trial (if you haven't already consumed one), or you may renew your support for FMPerception.</li>" +
                                                                "<li>Alternately, you may visit the <a href=\"{2}\" target=\"_blank\">zalbezo interactive website</a> to download a version of FMPerception released before <span class=\"content\">{3}</span>.</li></ul></span>",
                                                String1,
                                                regTrialDurationMax,
                                                urlProductPageString,
                                                String2);

                    break;
                case RegistrationStateType.NeverBeforeRun:
                    htmlContents += "<span class=\"content\">Welcome to FMPerception!</span><BR>";
                    htmlContents += "<BR>";
                    htmlContents += String.Format("<span class=\"normal\">FMPerception is currently unregistered on this machine.  " +
                                                              "If you'd like to try it out, feel free to start a completely free {0}-day trial by clicking the button below.</span>", regTrialDurationMax);
                    break;
                case RegistrationStateType.TrialInProgress:
                    htmlContents += "<span class=\"content\">FMPerception Trial Mode</span><BR>";
                    htmlContents += "<BR>";
                    // The consumed and remaining counts come from the last population and are
                    // printed as they are, even when negative.
                    htmlContents += String.Format("<span class=\"normal\">FMPerception is running in a {0}-day free trial mode. <BR>" +
                                                               "You have been using FMPerception for {1} days.<BR>" +
                                                               "Your trial will expire in {2} days.</span>", regTrialDurationMax, regDaysConsumed, regDaysRemaining);
                    break;
                case RegistrationStateType.TrialExpired:
                    htmlContents += "<span class=\"content\">FMPerception Trial Expired</span><BR>";
                    htmlContents += "<BR>";
                    htmlContents += String.Format("<span class=\"normal\">Your {0}-day free trial has expired. To continue using FMPerception, please purchase a license.</span>", regTrialDurationMax);
                    break;
                case RegistrationStateType.Unknown:
                    // Unknown is also the initial state, so this text shows whenever no request
                    // has set a status.
                    htmlContents += "<span class=\"content\">FMPerception could not reach the registration server to determine your access level.  Please check your internet connection, and try again.</span><BR>";
                    htmlContents += "<BR>";
                    htmlContents = htmlContents ?? "";
                    break;
            }

            //Add in the support message
            if (supportMessage != "")
            {
                // A blank gap is inserted before the support message.
                htmlContents = (htmlContents + "<BR><BR>" + supportMessage);
            }


            //After all that has been done - let's create an HTML page out of it
            htmlContents = StringExtensionSidebar.wrapHTMLInHTMLDocument_FINAL(htmlContents).Replace("border-style: solid;", "border-style: none;");

            // The result is a complete HTML document in which "border-style: solid;" has been
            // replaced by "border-style: none;".
            return htmlContents;
        }

        /// <summary>
        /// The product page URL is inserted into the FullExpired text.
        /// </summary>
        public static string urlProductPageString = "https://www.product-site.example/";
        public static string urlSupportPageString = "https://www.product-site.example/docs/getting-started/";



        // NEW REGISTRATION PROCESS

        public async Task<bool> requestFullLicenseActivation(string completionHandler)
        {
            registerCompletionHandler = completionHandler;
            // The outcome of the steps shows only in the wrapper's fields. This method returns
            // true whenever step 1 returns, including when step 1 itself returns false.
            await registerStep1CheckLicense();

            return true;
        }

        //Step 1 - Check if the license is valid using the API and see what it comes back with
        public async Task<bool> registerStep1CheckLicense()
        {
            Trace.WriteLine("registerStep1CheckLicense");

            var result = default(LicenseInfoRecord);

            // Any exception from checkLicense is reported as APIError_Unknown, and the method
            // returns false before the result is read.
            try
            { result = await apiPerformer.checkLicense(license); }

            catch
            {
                failedRegisterStep1CheckLicense(new APIError_Unknown());
                return false;
            }

            Trace.WriteLine("registerStep1CheckLicense - response received");

            // We got a return!  So let's evaluate it
            var expirationDate = StringExtension.dateStringToNSDate(result.dateExpires);

            // The checks run in order. Zero activations fails first. Next, a release date later
            // than the expiry fails as an expired license. One or more activations moves on to
            // step 2, and a negative count falls to the final Unknown branch.
            if (result.activationsAvailable == 0)
            {
                failedRegisterStep1CheckLicense(new APIError_NoAvailableActivations());
            }
            else if (DateTimeExtension.isGreaterThanDate(InfoPListReader.getPListReleaseDate(), expirationDate))
            {
                failedRegisterStep1CheckLicense(new APIError_ExpiredLicense());
            }
            else if (result.activationsAvailable >= 1)
            {
                Trace.WriteLine("Found license with remaining activations");
                // Activation runs only after the code is known to have an activation left and to
                // cover this build.
                await registerStep2ActivateLicense();
            }
            else
            {
                registerStep3FailureToComplete(RegistrationFailureTypes.Unknown);
            }
            return true;
        }


        /// <summary>
        /// These values appear only as text in the failure trace.
        /// </summary>
        private enum RegistrationFailureTypes
        {
            InvalidLicense,
            ExpiredLicense,
            NoAvailableActivations,
            Unknown
        }

        /// <summary>
        /// Shows the dialog for the given error, then logs the failure under the
        /// NoAvailableActivations label whatever the error type.
        /// </summary>
        public void failedRegisterStep1CheckLicense(Exception errorInfo)
        {
            Trace.WriteLine("failedRegisterStep1CheckLicense");
            raiseDialogForAPIErrorMessage(errorInfo);
            registerStep3FailureToComplete(RegistrationFailureTypes.NoAvailableActivations);
        }

        /// <summary>
        /// Rethrowing errorInfo lets the catch clauses dispatch on its runtime type. The first
        /// matching clause shows its text, and any exception type not listed gets the indeterminate
        /// message.
        /// </summary>
        public void raiseDialogForAPIErrorMessage(Exception errorInfo)
        {
            try
            { throw errorInfo; }
            catch (APIError_Message ex)
            {
                string message = ex.Message;
                MyDialogs.dialogCancel(
                    "Error Encountered:",
                    "Registration API Error: " + message);
            }
            catch (APIError_InternetOffline)
            {
                MyDialogs.dialogCancel(
                    "Error Encountered:",
                    "Your internet connection appears to be offline.");
            }
            catch (APIError_MissingPage)
            {
                MyDialogs.dialogCancel(
                    "Error Encountered:",
                    "The registration server is currently unavailable. Please try again in a couple of minutes. If you get this error again, please contact support.");
            }
            catch (APIError_NoAvailableActivations)
            {
                MyDialogs.dialogCancel(
                   "Error Encountered:",
                   "There are no remaining registrations on this registration code.");
            }
            catch (APIError_ExpiredLicense)
            {

                MyDialogs.dialogCancel(
                   "Error Encountered:",
                   "This version of FMPerception was released after your registration expired.");

            }
            catch (APIError_InvalidLicense)
            {
                MyDialogs.dialogCancel(
                   "Error Encountered:",
                   "The entered registration code is not valid.  Please double check your entry (particularly for spaces or returns).");
            }
            catch
            {
                MyDialogs.dialogCancel(
                   "Error Encountered:",
                   "Registration API Error: Indeterminate (R-1-CL)");
            }
        }

        //But the next step is to actually perform the activation.

        public async Task<bool> registerStep2ActivateLicense()
        {
            Trace.WriteLine("registerStep2ActivateLicense");
            var result = default(LicenseInfoRecord);

            // Any exception from activateLicense is reported to
            // failedRegisterStep2ActivateLicense, which only writes a trace line, so no dialog
            // appears for this failure.
            try
            { result = await apiPerformer.activateLicense(license, identifier); }

            catch
            {
                failedRegisterStep2ActivateLicense(new APIError_Message("Unknown"));
                return false;
            }
            
            Trace.WriteLine("registerStep2ActivateLicense - response received");

            // A non-null idLicense is taken as proof that the activation succeeded.
            if (result.idLicense != null)
            {
                Trace.WriteLine("Valid License Activated");
                var startDate = result.dateCreated;
                var endDate = result.dateExpires;

                if (startDate != null && endDate != null)
                {
                    // The row is cached with the code the user entered, before the record updates
                    // the wrapper state.
                    fileController.addEntryToFile(InfoPListReader.getVersionNumber(), "FULL", startDate, endDate, license);
                }


                // The state comes from the record's flags, so an activated but expired record can
                // still end up as None.
                updateWrapperWithServerLicenseData(result);

                await registerStep3SuccessfulCompletion();
            }
            else
            {
                registerStep3FailureToComplete(RegistrationWrapper.RegistrationFailureTypes.Unknown);
                return false;
            }
            return true;
        }

        private void failedRegisterStep2ActivateLicense(Exception errorInfo)
        {
            Trace.WriteLine("failedRegisterStep2ActivateLicense");
        }

        //And here's the final step...

        public async Task<bool> registerStep3SuccessfulCompletion()
        {
            // Completes immediately with true and changes no state.
            Trace.WriteLine("registerStep3SuccessfulCompletion");

            return true;
        }


        /// <summary>
        /// Writes the failure type to the trace and changes no state.
        /// </summary>
        private void registerStep3FailureToComplete(RegistrationFailureTypes message)
        {
            Trace.WriteLine("ERROR DURING REGISTRATION: " + message.ToString());
        }

        // OTHER OLD TRASH FROM OXYREG FOLLOWS


        public async Task<bool> requestFullLicenseDeActivation()
        {
            // The local data is cached before the file is wiped so that failedDeActivateLicense
            // can restore it if the server call throws.
            fileController.cacheLocalData();

             // wipe file - done after copying
              try
             { fileController.wipeLocalRegistrationFile(); }
             catch
             { }

            // try to deactivate the remote activation
            var result = default(LicenseInfoRecord);

            // A thrown exception restores the local file and shows a dialog. A normal response of
            // either kind leaves the file wiped.
            try
            { result = await apiPerformer.deactivateLicense(license, identifier); }

            catch
            {
                failedDeActivateLicense(new APIError_Message("Unknown"));
                return false;
            }

            // Both branches return true. A null idLicense only skips the trace line.
            if (result.idLicense != null)
            {
                Trace.WriteLine("license deactivated...");
                completionHandler();
                return true;
            }
            else
            {
                completionHandler();
                return true;
            }
        }

        private void failedDeActivateLicense(Exception errorInfo)
        {
            Trace.WriteLine("failedSearchActivations");

            // Puts back the data cached before the wipe, so the machine keeps its local
            // registration.
            fileController.restoreLocalDataFromCache();
            raiseDialogForAPIErrorMessage(errorInfo);
        }

        public async Task<bool> requestTrialActivation()
        {
            var result = default(LicenseInfoRecord);

            try
            { result = await apiPerformer.activateTrial(identifier); }

            catch
            {
                failedActivateTrial(new APIError_Message("Unknown"));
                return false;
            }

            // Only a record flagged as a trial is cached and applied. Any other response leaves
            // the state unchanged but still returns true.
            if (result.isTrial == 1)
            {
                Trace.WriteLine("Valid trial license received");
                var startDate = result.dateCreated;
                var endDate = result.dateExpires;

                if (startDate != null && endDate != null)
                {
                    // Trial rows are stored with an empty license, matching the rows written by
                    // the server search.
                    fileController.addEntryToFile(InfoPListReader.getVersionNumber(), "TRIAL", startDate, endDate, "");
                }



                updateWrapperWithServerLicenseData(result);
                completionHandler();
                return true;
            }
            completionHandler();
            return true;
        }

        private void failedActivateTrial(Exception errorInfo)
        {
            // Shows the error dialog for the failed trial activation. Unlike the deactivation
            // path, there is no local file to restore.
            Trace.WriteLine("failedSearchActivations");
            raiseDialogForAPIErrorMessage(errorInfo);
        }
    }

}
