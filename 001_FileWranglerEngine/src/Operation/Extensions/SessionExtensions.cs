/*
 * Folds each rule that casts to Rule_TextReplace into a Rule_TextReplaceBulk that shares its
 * MatchCase, WholeWord and SearchType. Each folded rule's search and replace texts become a
 * LookupEntry, and the single rule is removed from the rule set. The first pass records the first
 * existing bulk rule for each key. The second pass creates a missing bulk rule at the position of
 * the first single rule with that key. Rule application is held and an undo batch is open for all
 * the edits, and both are released in finally.
 */
using System;
using System.Collections.Generic;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.Engine.RenameRules.Rules.Operation.Model;

namespace FileWrangler.Engine.Operation.Extensions
{
  //========================================================
  public static class SessionExtensions
  //========================================================
  {
    //--------------------------------------------------------
    public static void ConsolidateTextReplace(this Session session)
    //--------------------------------------------------------
    {
      Rule_TextReplaceBulk rtrbPrimary;
      Rule_TextReplace rtrSecondary;
      Tuple<bool, bool, SearchOptions> tKey;
      Dictionary<Tuple<bool, bool, SearchOptions>, Rule_TextReplaceBulk> dicReplaceBulk = new Dictionary<Tuple<bool, bool, SearchOptions>, Rule_TextReplaceBulk>();
      int x;

      try
      {
        // Both calls are undone in finally, so an exception partway through still releases the
        // hold and closes the undo batch.
        session.ApplyRulesHold();
        session.RuleSet.EnterUndoBatch();

        for (x = 0; x < session.RuleSet.Rules.Count; x++)
        {
          rtrbPrimary = session.RuleSet.Rules[x] as Rule_TextReplaceBulk;
          if (rtrbPrimary != null)
          {
            tKey = Tuple.Create(rtrbPrimary.MatchCase, rtrbPrimary.WholeWord, rtrbPrimary.SearchType);

            // When several bulk rules share a key, the earliest one in the list receives all of
            // the folded entries.
            if (!dicReplaceBulk.ContainsKey(tKey))
              dicReplaceBulk[tKey] = rtrbPrimary;
          }
        }

        for (x = 0; x < session.RuleSet.Rules.Count; x++)
        {
          rtrSecondary = session.RuleSet.Rules[x] as Rule_TextReplace;
          if (rtrSecondary == null)
            continue;

          tKey = Tuple.Create(rtrSecondary.MatchCase, rtrSecondary.WholeWord, rtrSecondary.SearchType);

          if (!dicReplaceBulk.TryGetValue(tKey, out rtrbPrimary))
          {
            rtrbPrimary = new Rule_TextReplaceBulk { MatchCase = tKey.Item1, WholeWord = tKey.Item2, SearchType = tKey.Item3 };
            // The new bulk rule takes the single rule's slot, and x++ steps back onto the single
            // rule. For example, [A] becomes [Bulk, A] with x = 1, A is removed, and x-- followed
            // by the loop's x++ ends with [Bulk].
            session.RuleSet.Rules.Insert(x, rtrbPrimary);
            x++;
            dicReplaceBulk[tKey] = rtrbPrimary;
          }

          // Entries are appended in rule order, so the bulk rule's lookup list keeps the order of
          // the single rules it replaced.
          rtrbPrimary.LookupItems.Add(new LookupEntry(rtrSecondary.SearchFor, rtrSecondary.ReplaceWith));

          session.RuleSet.Rules.RemoveAt(x);

          // After RemoveAt, the next rule slides into index x, so x is stepped back to examine
          // that rule on the next pass.
          x--;
        }

      }
      finally
      {
        session.RuleSet.ExitUndoBatch();
        session.ApplyRulesRelease();
      }
    }
  }
}
