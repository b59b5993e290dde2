using System;

internal static class Program
{
    /// <summary>
    /// Runs once before Main, so both initializers finish before the bootstrapper starts.
    /// </summary>
    static Program()
    {
        StartupInitializer.CatchUiThreadExceptions();
        RuntimeInitializer.ShowThreadExceptions();
    }

    /// <summary>
    ///  The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
        Bootstrapper.EnableVisualStyles();

        TextRendering.SetCompatibleDefault(false);
        // The wizard window is built from the arguments and then run.
        WizardRunner.Run(WizardFormFactory.Create(args));
    }

}
