using System;

internal static class Program
{
    /// <summary>
    /// Runs once before Main, so both initializers finish before the bootstrapper starts.
    /// </summary>
    static Program()
    {
        StartupInitializer.jzc();
        RuntimeInitializer.jyr();
    }

    /// <summary>
    ///  The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
        Bootstrapper.koa();

        ExitHandler.koc(false);
        // Parsed arguments become the task that is then executed.
        CommandRunner.kog(ArgumentParser.koe(args));
    }

}
