using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using QlmLicenseWizard;

/// <summary>
/// Sends exceptions of the UI thread to Application.ThreadException. It must run before the first
/// window is created, so Program calls it from its static constructor.
/// </summary>
internal static class StartupInitializer
{
    internal static void CatchUiThreadExceptions()
    {
        Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
    }
}

/// <summary>
/// Shows an exception that reaches the message loop the way the wizard shows its own errors, and
/// keeps the wizard running.
/// </summary>
internal static class RuntimeInitializer
{
    internal static void ShowThreadExceptions()
    {
        Application.ThreadException += new ThreadExceptionEventHandler(OnThreadException);
    }

    private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
    {
        MessageBox.Show(e.Exception.Message, Path.GetFileNameWithoutExtension(Application.ExecutablePath), MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
}

internal static class Bootstrapper
{
    internal static void EnableVisualStyles()
    {
        Application.EnableVisualStyles();
    }
}

internal static class TextRendering
{
    internal static void SetCompatibleDefault(bool defaultValue)
    {
        Application.SetCompatibleTextRenderingDefault(defaultValue);
    }
}

internal static class WizardFormFactory
{
    /// <summary>
    /// The wizard window, which reads its own switches from the arguments.
    /// </summary>
    internal static Form Create(string[] args)
    {
        return new QlmLicenseWizard2(args);
    }
}

internal static class WizardRunner
{
    /// <summary>
    /// Runs the wizard window as the main window. The wizard ends the process itself with its exit code; a
    /// window closed otherwise (by the window manager) goes through the wizard's close handling too.
    /// </summary>
    internal static void Run(Form mainForm)
    {
        Application.Run(mainForm);
        ((QlmLicenseWizard2)mainForm).qlmWizardControl.OnQlmClose(mainForm, EventArgs.Empty);
    }
}
