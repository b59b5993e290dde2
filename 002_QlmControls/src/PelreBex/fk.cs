namespace PelreBex
{
    // The string table that IsWMIUtils reaches by number. The texts are hidden: each call returns a marker
    // made from its id alone ("s20091" for 20091), never the text itself.
    internal static class fk
    {
        public static string jew(int id)
        {
            return "s" + id;
        }
    }
}
