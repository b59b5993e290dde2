// The string table that the code reaches by number. The texts are hidden: each call returns a marker
// made from its id alone ("s36043" for 36043), never the text itself.
internal static class StringResolver
{
    public static string jxd(int id)
    {
        return "s" + id;
    }

    public static string GetString(int id)
    {
        return jxd(id);
    }

    public static string Get(int id)
    {
        return jxd(id);
    }

    public static string Resolve(int id)
    {
        return jxd(id);
    }
}
