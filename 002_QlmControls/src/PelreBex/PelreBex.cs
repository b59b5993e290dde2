/*
 * True when either flag set contains the other: 6 and 2 give true.
 */
namespace PelreBex
{
   public class PelreBex
   {
      public static bool CompareFlag(int n1, int n2)
      {
         if ((n1 & n2) == n2 || (n1 & n2) == n1)
         {
            return true;
         }
         return false;
      }
   }
}
