namespace QlmLicenseWizard
{
  using PelreBex;

  /// <summary>
  /// The wizard's switch lookups, over the command line parser: matching ignores case and the first
  /// occurrence counts. The index receives the switch's position (for a value, the position after
  /// it), or -1 when the switch is absent.
  /// </summary>
  internal static class Arguments
  {
    internal static bool ArgumentExists(string[] args, string name, ref int index)
    {
      IsCommandLineParser.GetCommandLineArgument(args, name, out index);
      return index != -1;
    }

    internal static string GetArgumentValue(string[] args, string name, ref int index)
    {
      return IsCommandLineParser.GetCommandLineValue(args, name, out index);
    }
  }
}
