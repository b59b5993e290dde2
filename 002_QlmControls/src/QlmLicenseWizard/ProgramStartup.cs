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
    internal static void jzc()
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
    internal static void jyr()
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
    internal static void koa()
    {
        Application.EnableVisualStyles();
    }
}

internal static class ExitHandler
{
    internal static void koc(bool defaultValue)
    {
        Application.SetCompatibleTextRenderingDefault(defaultValue);
    }
}

internal static class ArgumentParser
{
    /// <summary>
    /// The wizard reads its own switches; the task is the wizard window built from them.
    /// </summary>
    internal static Form koe(string[] args)
    {
        return new QlmLicenseWizard2(args);
    }
}

internal static class CommandRunner
{
    /// <summary>
    /// Runs the task as the main window. The wizard ends the process itself with its exit code; a
    /// window closed otherwise (by the window manager) goes through the wizard's close handling too.
    /// </summary>
    internal static void kog(Form mainForm)
    {
        Application.Run(mainForm);
        ((QlmLicenseWizard2)mainForm).qlmWizardControl.OnQlmClose(mainForm, EventArgs.Empty);
    }
}
