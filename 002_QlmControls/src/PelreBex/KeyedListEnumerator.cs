/*
 * Walks an ArrayList of DictionaryEntry items and gives each one as a key/value pair through
 * IDictionaryEnumerator. The position starts before the first item, so MoveNext must run before
 * anything is read.
 */
using System;
using System.Collections;

namespace PelreBex
{
   public class KeyedListEnumerator : IDictionaryEnumerator
   {
      private ArrayList list;
      private int index = -1;
      internal KeyedListEnumerator(ArrayList e)
      {
         list = e;
      }
      public bool MoveNext()
      {
         index++;
         if (index >= list.Count)
         {
            return false;
         }
         return true;
      }
      public void Reset()
      {
         index = -1;
      }
      public object Current
      {
         get
         {
            // Reading before the first MoveNext, or after MoveNext has returned false, throws.
            if (index < 0 || index >= list.Count)
            {
               throw new InvalidOperationException();
            }
            return list[index];
         }
      }
      public DictionaryEntry Entry
      {
         get
         {
            // Throws InvalidCastException if the item is not a DictionaryEntry.
            return (DictionaryEntry)Current;
         }
      }
      public object Key
      {
         get
         {
            DictionaryEntry e = Entry;
            return e.Key;
         }
      }
      public object Value
      {
         get
         {
            DictionaryEntry e = Entry;
            return e.Value;
         }
      }
   }
}
