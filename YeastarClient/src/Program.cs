using System;
using System.Windows.Forms;

namespace Yeastar_Client
{
    internal static class Program
    {
        /// <summary>
        /// Handler-Methode zum Behandeln von Ausnahmen im UI-Thread
        /// </summary>
        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Rethrowing from the UI-thread handler lets the exception escape the message loop,
            // where Main's catch or the unhandled-exception handler receives it; the stack trace
            // keeps the original fault location.
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.Exception).Throw();
        }

        /// <summary>
        /// Handler-Methode zum Behandeln von nicht abgefangenen Umnbehanbelte Ausnahme in nicht-UI-Threads
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = e.ExceptionObject as Exception;
            if (ex != null)
            {
                Console.WriteLine("Unbehandelte Ausnahme: " + ex.Message);
                Console.WriteLine(ex.StackTrace);

                string logName = "Anwendungsprotokoll";
                string sourceName = Garlevex.MyFunctions.PKtName;
                // Looking up and creating an event source needs administrative rights; without them
                // the entries go in under the existing source "Application".
                try
                {
                    if (!System.Diagnostics.EventLog.SourceExists(sourceName))
                    {
                        System.Diagnostics.EventLog.CreateEventSource(sourceName, logName);
                    }
                }
                catch (System.Security.SecurityException)
                {
                    sourceName = "Application";
                }
                // Message and stack trace go in as two separate entries, both with Error level.
                System.Diagnostics.EventLog.WriteEntry(sourceName, "Unbehandelte Ausnahme:" + ex.Message, System.Diagnostics.EventLogEntryType.Error);
                System.Diagnostics.EventLog.WriteEntry(sourceName, "Unbehandelte Ausnahme:" + ex.StackTrace, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            //Unkontrollierte Ausnahmen Behanbeln
            Application.ThreadException += Application_ThreadException;
            // Both handlers must be attached before any form is created so that start-up errors
            // are caught.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // The first element is the executable path; it matches no case and falls through to
            // default.
            foreach (string prgArg in Environment.GetCommandLineArgs())
            {
                // Switches are compared after trimming and lower-casing, so "/EXPERT" and "
                // /expert" both match; unknown switches are ignored.
                switch (prgArg.Trim().ToLower())
                {
                    case "/xml":
                        break;

                    case "/expert":
                        Garlevex.MyFunctions.ExpertenModus = true;
                        break;
                    case "/disableupdate":
                        Garlevex.MyFunctions.DisableUpdateCheck = true;
                        break;
                    case "/ivg":
                        Garlevex.MyFunctions.IVGMode = true;
                        break;
                    case "/dev":
                        Garlevex.MyFunctions.AlwinsMode = true;
                        break;
                    default:
                        break;
                }
            }
            bool isNewInstance;
            // The mutex name is the product name, so only one process per product name may own it;
            // isNewInstance is false when another process already holds it.
            System.Threading.Mutex mutex = new System.Threading.Mutex(true, Application.ProductName, out isNewInstance);

            try
            {
                if (isNewInstance)
                {
                    Application.Run(new FrmYeastar());
                }
                else
                {
                    WelleNia.CustomMessageBox.Show("An instance of the application is already running.", "Application Running");
                }
            }
            catch (Exception ex)
            {
                // Ausnahmen aus dem UI-Thread kommen hier an und werden wie die anderer Threads protokolliert.
                CurrentDomain_UnhandledException(null, new UnhandledExceptionEventArgs(ex, true));
            }
            finally
            {
                // Detach the handlers before the process ends so no late exception reaches them.
                Application.ThreadException -= Application_ThreadException;
                AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
                if (isNewInstance)
                {
                    // Release only when this process created and owns the mutex; releasing an
                    // unowned mutex throws.
                    mutex.ReleaseMutex();
                }
            }
        }
    }
}
