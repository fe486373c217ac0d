/*
 * A WPF window that decides at startup whether the app may proceed, based on registration state
 * held by a RegistrationWrapper. On construction it hides itself and refreshes the wrapper's data.
 * It then either shows itself or, when it was opened automatically and the state is FullActive,
 * closes. Automatic opening also starts an update window or update check. The buttons request a
 * trial, a full activation with the entered code, or a deactivation. After each request the screen
 * is rebuilt from the wrapper: web message content, buttons and fields by RegistrationStateType,
 * and visibility by RegistrationLicenseType. Closing an automatically opened window opens a main
 * document window when the state is FullActive or TrialInProgress.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Newtonsoft.Json;
using System.Windows.Navigation;
using System.Diagnostics;
using System.Windows.Threading;
using System.Windows;
using System.Threading.Tasks;
using System.Deployment.Application;

namespace PelriTia
{
    public partial class RegistrationWindow : Window
    {
        #region Registration WEBVIEW Manager
        private InfoPListReader plistReader = new InfoPListReader();
        #endregion

        #region Registration Management Code
        /// <summary>
        /// The wrapper holds the registration state that the UI is built from; the file controller
        /// supplies the machine identifier, which is copied into the wrapper before every request.
        /// </summary>
        private RegistrationWrapper registrationWrapper = new RegistrationWrapper();
        private RegistrationFileController registrationFileController = new RegistrationFileController();
        /// <summary>
        /// True when the window was opened explicitly; such a window is always shown, never closes
        /// itself, skips the update step, and opens no document when it closes.
        /// </summary>
        private bool byRequest;
        #endregion

        #region Additional UI State Management
        /// <summary>
        /// Holds the last content loaded into the web view, so identical content is not reloaded;
        /// because it starts empty, an empty result on the first pass causes no navigation at all.
        /// </summary>
        private string previousHTMLContent = "";
        /// <summary>
        /// Selects which of versionString and machineIdentifierString regVersionDisplay shows; it
        /// is flipped by buttonToggleVersionMachineIdentifierDisplay.
        /// </summary>
        private bool versionDisplay = true;
        private string versionString = "";
        private string machineIdentifierString = "";
        #endregion
        /// <summary>
        /// Raised while this code navigates the web view itself, so registrationMessage_navigating
        /// leaves those loads alone; it starts true, so nothing is intercepted before the first
        /// populateWebView.
        /// </summary>
        private bool disableExternalNav = true;

        #region Next Generation Code Pathway
        public RegistrationWindow()
        {
            InitializeComponent();
            byRequest = false;
            this.finishPreppingNewRegistrationWindow();
        }
        public RegistrationWindow(bool byRequest)
        {
            InitializeComponent();
            this.byRequest = byRequest;
            this.finishPreppingNewRegistrationWindow();
        }
        /// <summary>
        /// This is async void and called from the constructors, so construction returns at the
        /// first await and the window may show itself or close afterwards.
        /// </summary>
        public async void finishPreppingNewRegistrationWindow()
        {
            bool closeMeFlag = false;
            hideRegistrationScreen();
            prepRegistrationScreenView();
            deactivateApplicationFunctionality();
            // This first refresh is local only; displayRegistrationScreen later repeats it with
            // the remote flag set.
            await requestWrapperDataUpdateFollowedByInterfaceUpdate();
            if (byRequest == true)
            {
                // displayRegistrationScreen is not awaited, so the update step below runs as soon
                // as it reaches its own await.
                displayRegistrationScreen();
                makeRegistrationScreenVisible();
            }
            else if (registrationWrapper.regRegistrationState == RegistrationStateType.FullActive)
            {
                closeMeFlag = true;
            }
            else
            {
                displayRegistrationScreen();
                makeRegistrationScreenVisible();
            }
            if (byRequest == false)
            {
                // Network-deployed installs show the update window; other installs hand the
                // wrapper to an update check.
                if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
                {
                    var RS = new LorrivikSparkleUpdate();
                    RS.prepWithTransitionMessage();
                    RS.Show();
                    RS.Activate();
                    // Setting Topmost to true and then back to false brings the window to the
                    // front without keeping it above other windows.
                    RS.Topmost = true;
                    RS.Topmost = false;
                    RS.Focus();
                }
                else
                {
                    LorrivikSparkle lorrivikSparkle = new LorrivikSparkle();
                    lorrivikSparkle.checkForUpdates(this.registrationWrapper, true);
                }
            }
            if (closeMeFlag == true)
            {
                // Closing raises RegistrationWindow_Closing, which for this FullActive case opens
                // the main document window.
                this.Close();
            }
        }
        #endregion
        /// <summary>
        /// Waits three seconds and then shows the update window with the same front-raising
        /// sequence used in finishPreppingNewRegistrationWindow.
        /// </summary>
        private async void delayedWindowOpen()
        {
            await Task.Delay(3000);
            var RS = new LorrivikSparkleUpdate();
            RS.prepWithTransitionMessage();
            RS.Show();
            RS.Activate();
            RS.Topmost = true;
            RS.Topmost = false;
            RS.Focus();
        }
        /// <summary>
        /// Only automatically opened windows hand over to the main window on close; in any other
        /// state, closing opens nothing.
        /// </summary>
        private void RegistrationWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Trace.WriteLine("RegistrationWindow_Closing");
            if (byRequest)
            {
                return;
            }
            else
            {
                if ((registrationWrapper.regRegistrationState == RegistrationStateType.FullActive) || (registrationWrapper.regRegistrationState == RegistrationStateType.TrialInProgress))
                {
                    makeNewBlankDDRDocument();
                }
            }
        }

        #region User Based Click Actions
        private async void buttonStart14DayTrial_Click(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("buttonStart14DayTrial_Click");
            await requestActivationOfTrial();
        }
        private void buttonPurchaseFMPerception_Click(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("buttonPurchaseFMPerception_Click");
            // Process.Start on a URL opens it with the system's default handler, normally the
            // browser.
            Process.Start("https://www.vendor.example/products/fmperception?utm_source=win&utm_medium=inapp&utm_campaign=fmperception");
        }
        private async void buttonRegisterFMPerception_Click(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("buttonRegisterFMPerception_Click");
            // The trimmed code is written back into the box, since requestActivationOfFullLicense
            // reads the license from the box; an empty code shows a dialog and sends nothing.
            regFieldRegistrationCode.Text = regFieldRegistrationCode.Text.Trim();
            if (regFieldRegistrationCode.Text == "")
            {
                MyDialogs.dialogCancel("Error", "You must enter a valid registration code...");
                return;
            }
            await requestActivationOfFullLicense();
        }
        private async void buttonDeRegister_Click(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("buttonDeRegister_Click");
            await requestDeActivationOfFullLicense();
        }
        #endregion

        #region Show Screen Methods
        private void hideRegistrationScreen()
        {
            ((Window)this).Hide();
        }
        /// <summary>
        /// The label reads as version and release date; when the version is empty it starts with
        /// the separator. The release date is shown as a UTC en-US short date.
        /// </summary>
        public async void displayRegistrationScreen()
        {
            Trace.WriteLine("Display Registration Screen");

            string versionDisplayInformation = "";

            string versionSimple = InfoPListReader.getVersionNumber();
            if (versionSimple != "")
            {
                versionDisplayInformation = versionDisplayInformation + "Version: " + versionSimple;
            }

            DateTime pListReleaseDate = InfoPListReader.getPListReleaseDate();
            string pListReleaseDateString = registrationFileController.dateStringZulu(pListReleaseDate);
            versionDisplayInformation = versionDisplayInformation + "  –––  Release Date: " + pListReleaseDateString;
            regVersionDisplay.Content = versionDisplayInformation;
            versionDisplay = true;
            versionString = versionDisplayInformation;
            // Saved here so the toggle can swap between the version text and the machine
            // identifier without rebuilding either.
            machineIdentifierString = "Machine: " + registrationWrapper.identifier;

            hideRegistrationScreenButtons();
            hideRegistrationScreenFields();
            regFieldAccountName.Visibility = Visibility.Hidden;
            regLabelAccountName.Visibility = Visibility.Hidden;
            // This refresh only rebuilds the screen when the wrapper reports success, so the call
            // after it makes sure the screen is rebuilt either way.
            await requestWrapperDataUpdateFollowedByInterfaceUpdate(true);
            prepRegistrationScreenContents();
        }
        private void hideRegistrationScreenButtons()
        {
            Trace.WriteLine("hideRegistrationScreenButtons");
            regButStartTrial.Visibility = Visibility.Hidden;
            regButPurchase.Visibility = Visibility.Hidden;
            regButRegister.Visibility = Visibility.Hidden;
            regButDeRegister.Visibility = Visibility.Hidden;
        }
        private void hideRegistrationScreenFields()
        {
            Trace.WriteLine("hideRegistrationScreenFields");
            regFieldAccountName.Visibility = Visibility.Hidden;
            regLabelAccountName.Visibility = Visibility.Hidden;
            regFieldRegistrationCode.Visibility = Visibility.Hidden;
            regLabelRegistrationCode.Visibility = Visibility.Hidden;
        }

        private void prepRegistrationScreenContents()
        {
            Trace.WriteLine("prepRegistrationScreenContents");
            populateWebView();
            setupInterfaceBasedUponRegistrationType();
            setupProgressBar();
        }

        /// <summary>
        /// An empty result is loaded as a blank HTML document rather than being skipped, so stale
        /// content does not stay on screen.
        /// </summary>
        private void populateWebView()
        {
            Trace.WriteLine("populateWebView");
            string text = registrationWrapper.getWebViewContent();
            if (text != previousHTMLContent)
            {
                previousHTMLContent = text;
                if (text == "")
                {
                    // The flag is raised only for the duration of each NavigateToString call,
                    // which is the window in which registrationMessage_navigating does not cancel.
                    disableExternalNav = true;
                    webRegistrationMessage.NavigateToString("<HTML><BODY></BODY></HTML>");
                    disableExternalNav = false;
                }
                else
                {
                    disableExternalNav = true;
                    webRegistrationMessage.NavigateToString(text);
                    disableExternalNav = false;
                }
            }
        }
        private void setupProgressBar()
        {
            regProgress.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Full and Trial re-enable functionality and Unknown disables it; Trial and Unknown also
        /// force the window visible, while Full leaves visibility as it is.
        /// </summary>
        private void setupInterfaceBasedUponRegistrationType()
        {
            showRegistrationScreenButtons(registrationWrapper.regRegistrationState);
            showRegistrationScreenFields(registrationWrapper.regRegistrationState);
            switch (registrationWrapper.regLicenseType)
            {
                case RegistrationLicenseType.Full:
                    activateApplicationFunctionality();
                    break;
                case RegistrationLicenseType.Trial:
                    activateApplicationFunctionality();
                    makeRegistrationScreenVisible();
                    break;
                case RegistrationLicenseType.Unknown:
                    deactivateApplicationFunctionality();
                    makeRegistrationScreenVisible();
                    break;
                default:
                    deactivateApplicationFunctionality();
                    makeRegistrationScreenVisible();
                    break;
            }
        }
        private void makeRegistrationScreenVisible()
        {
            Trace.WriteLine(String.Format("makeRegistrationScreenVisible"));
            Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Everything is hidden first, so a state not listed below ends with no buttons. FullActive
        /// shows only deregister, FullExpired shows only purchase, and the other listed states show
        /// purchase and register, plus start trial for NeverBeforeRun.
        /// </summary>
        private void showRegistrationScreenButtons(RegistrationStateType registrationState)
        {
            Trace.WriteLine(String.Format("showRegistrationScreenButtons"));
            hideRegistrationScreenButtons();
            switch (registrationState)
            {
                case RegistrationStateType.NeverBeforeRun:
                    regButStartTrial.Visibility = Visibility.Visible;
                    regButPurchase.Visibility = Visibility.Visible;
                    regButRegister.Visibility = Visibility.Visible;
                    break;
                case RegistrationStateType.TrialInProgress:
                    regButPurchase.Visibility = Visibility.Visible;
                    regButRegister.Visibility = Visibility.Visible;
                    break;
                case RegistrationStateType.TrialExpired:
                    regButPurchase.Visibility = Visibility.Visible;
                    regButRegister.Visibility = Visibility.Visible;
                    break;
                case RegistrationStateType.FullExpired:
                    regButPurchase.Visibility = Visibility.Visible;
                    break;
                case RegistrationStateType.FullActive:
                    regButDeRegister.Visibility = Visibility.Visible;
                    break;
                case RegistrationStateType.FullExpiredButActiveVersion:
                    regButPurchase.Visibility = Visibility.Visible;
                    regButRegister.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// The registration code field and label are shown for every listed state except
        /// FullActive; unlisted states leave them hidden.
        /// </summary>
        private void showRegistrationScreenFields(RegistrationStateType registrationState)
        {
            Trace.WriteLine(String.Format("showRegistrationScreenFields"));
            hideRegistrationScreenFields();
            switch (registrationState)
            {
                case RegistrationStateType.NeverBeforeRun:
                    regFieldRegistrationCode.Visibility = Visibility.Visible;
                    regLabelRegistrationCode.Visibility = Visibility.Visible;
                    break;
                case RegistrationStateType.TrialInProgress:
                    regFieldRegistrationCode.Visibility = Visibility.Visible;
                    regLabelRegistrationCode.Visibility = Visibility.Visible;
                    break;
                case RegistrationStateType.TrialExpired:
                    regFieldRegistrationCode.Visibility = Visibility.Visible;
                    regLabelRegistrationCode.Visibility = Visibility.Visible;
                    break;
                case RegistrationStateType.FullExpired:
                    regFieldRegistrationCode.Visibility = Visibility.Visible;
                    regLabelRegistrationCode.Visibility = Visibility.Visible;
                    break;
                case RegistrationStateType.FullActive:
                    break;
                case RegistrationStateType.FullExpiredButActiveVersion:
                    regFieldRegistrationCode.Visibility = Visibility.Visible;
                    regLabelRegistrationCode.Visibility = Visibility.Visible;
                    break;
            }
        }

        #endregion

        #region Supporting Code
        private void makeNewBlankDDRDocument()
        {
            // Element 0 is the executable path, so an element 1 means a document argument was
            // passed.
            string[] commandLineArgs = System.Environment.GetCommandLineArgs();
            Console.WriteLine("GetCommandLineArgs: {0}", string.Join(", ", commandLineArgs));
            if (commandLineArgs.GetLength(0) > 1)
            {
                // The .xml check is case-sensitive, and when an argument is present but fails it,
                // no window is opened.
                if (commandLineArgs[1].EndsWith(".xml"))
                {
                    var newDoc = new MainWindow(commandLineArgs[1]);
                    newDoc.Show();
                }
            }
            else
            {
                var newDoc = new MainWindow("");
                newDoc.Show();
            }
        }

        /// <summary>
        /// The machine identifier is copied in before every request; the screen is rebuilt only
        /// when the wrapper returns true, while this method itself always returns true.
        /// </summary>
        private async Task<bool> requestWrapperDataUpdateFollowedByInterfaceUpdate(bool remoteAlso = false)
        {
            Trace.WriteLine("requestWrapperDataUpdateFollowedByInterfaceUpdate (SEND)----------------------------------------");
            registrationWrapper.identifier = registrationFileController.machineIdentifer;
            startShowRegistrationSpinner();
            hideRegistrationWebViewer();
            if (await registrationWrapper.requestCurrentRegistrationData(remoteAlso))
            {
                performInterfaceUpdateBasedUponCurrentWrapper();
            }
            return true;
        }
        private void hideRegistrationWebViewer()
        {
        }
        private void showRegistrationWebViewer()
        {
        }
        private void performInterfaceUpdateBasedUponCurrentWrapper()
        {
            Trace.WriteLine("performInterfaceUpdateBasedUponCurrentWrapper (RETURN)------------------------------------------");
            prepRegistrationScreenContents();
            stopHideRegistrationSpinner();
            showRegistrationWebViewer();
        }

        /// <summary>
        /// The screen is rebuilt from the wrapper whatever the trial request produced.
        /// </summary>
        private async Task<bool> requestActivationOfTrial()
        {
            Trace.WriteLine("requestActivationOfTrial (SEND)----------------------------------------");
            startShowRegistrationSpinner();
            hideRegistrationWebViewer();
            registrationWrapper.identifier = registrationFileController.machineIdentifer;
            await registrationWrapper.requestTrialActivation();
            performPostTrialActivationCleanup();
            return true;
        }
        private void performPostTrialActivationCleanup()
        {
            Trace.WriteLine("performPostTrialActivationCleanup (RETURN)------------------------------------------");
            prepRegistrationScreenContents();
            stopHideRegistrationSpinner();
            showRegistrationWebViewer();
        }

        private async Task<bool> requestActivationOfFullLicense()
        {
            Trace.WriteLine("requestActivationOfFullLicense (SEND)----------------------------------------");
            startShowRegistrationSpinner();
            hideRegistrationWebViewer();
            registrationWrapper.identifier = registrationFileController.machineIdentifer;
            // The license sent for activation is the trimmed text from the registration code box.
            registrationWrapper.license = regFieldRegistrationCode.Text;
            await registrationWrapper.requestFullLicenseActivation("");
            performPostFullActivationCleanup();
            return true;
        }
        private void performPostFullActivationCleanup()
        {
            Trace.WriteLine("performPostFullActivationCleanup (RETURN)------------------------------------------");
            prepRegistrationScreenContents();
            stopHideRegistrationSpinner();
            showRegistrationWebViewer();
        }

        private async Task<bool> requestDeActivationOfFullLicense()
        {
            Trace.WriteLine("requestDeActivationOfFullLicense (SEND)----------------------------------------");
            startShowRegistrationSpinner();
            hideRegistrationWebViewer();
            registrationWrapper.identifier = registrationFileController.machineIdentifer;
            await registrationWrapper.requestFullLicenseDeActivation();
            performPostFullDeActivationCleanup();
            return true;
        }
        /// <summary>
        /// This is async void and not awaited by requestDeActivationOfFullLicense; it refreshes
        /// including the remote flag, then rebuilds the screen again unconditionally.
        /// </summary>
        private async void performPostFullDeActivationCleanup()
        {
            Trace.WriteLine("performPostFullDeActivationCleanup (RETURN)------------------------------------------");
            await requestWrapperDataUpdateFollowedByInterfaceUpdate(true);
            prepRegistrationScreenContents();
            stopHideRegistrationSpinner();
            showRegistrationWebViewer();
        }
        private void stopHideRegistrationSpinner()
        {
            Trace.WriteLine("--stopHideRegistrationSpinner");
        }
        private void startShowRegistrationSpinner()
        {
            Trace.WriteLine("--startShowRegistrationSpinner");
        }
        private void prepRegistrationScreenView()
        {
            Trace.WriteLine("prepRegistrationScreenView");
        }
        private void activateApplicationFunctionality()
        {
        }
        private void deactivateApplicationFunctionality()
        {
        }
        #endregion

        #region Function Buttons Methods
        private void buttonCrash(object sender, RoutedEventArgs e)
        {
            int test = int.Parse("xyz");
        }
        /// <summary>
        /// A Shift-click wipes the local file and refreshes instead of toggling; a plain click
        /// swaps the label between version and machine text.
        /// </summary>
        private async void buttonToggleVersionMachineIdentifierDisplay(object sender, RoutedEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                refreshRegistrationMessage_Click(sender, e);
            }
            else
            {
                Trace.WriteLine(String.Format("toggleVersionMachineDisplay - {0}", versionDisplay));
                if (versionDisplay)
                {
                    regVersionDisplay.Content = machineIdentifierString;
                    versionDisplay = false;
                }
                else
                {
                    regVersionDisplay.Content = versionString;
                    versionDisplay = true;
                }
            }
        }
        /// <summary>
        /// The local registration file is deleted before the refresh, so the rows it held are no
        /// longer there for the refresh that follows. The event arguments are never read, which is
        /// why the navigating handler can pass null.
        /// </summary>
        private async void refreshRegistrationMessage_Click(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("Flushing Local Registration Cache");
            registrationFileController.wipeLocalRegistrationFile();
            await requestWrapperDataUpdateFollowedByInterfaceUpdate(true);
            prepRegistrationScreenContents();
        }

        #endregion

        /// <summary>
        /// Once the flag is down, every navigation with a URI is cancelled, so the view never
        /// leaves the loaded message. A URI whose host matches the refresh name, compared in lower
        /// case, triggers a refresh. Any other URI is opened outside the app.
        /// </summary>
        private void registrationMessage_navigating(object sender, NavigatingCancelEventArgs e)
        {
            if (this.disableExternalNav != true)
            {
                if (e.Uri != null)
                {
                    if (e.Uri.Host.ToLower() == "fmperception_action_refresh")
                    {
                        e.Cancel = true;
                        this.refreshRegistrationMessage_Click(this, null);
                    }
                    else
                    {
                        e.Cancel = true;
                        Process.Start(e.Uri.AbsoluteUri);
                    }
                }
            }
        }
    }
}
